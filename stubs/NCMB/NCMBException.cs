// Stand-in for NIFCLOUD mobile backend's NCMBException, plain: the error handed to a callback when a
// call fails (the game only checks it against null and logs it).
using System;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message)
        {
        }
    }
}
