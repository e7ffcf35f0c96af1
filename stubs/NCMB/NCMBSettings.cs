// Stand-in for NIFCLOUD mobile backend's NCMBSettings (the SDK's settings component), plain: the game
// holds it as a serialized field and disables it; the in-process store needs no keys.
using UnityEngine;

namespace NCMB
{
    public class NCMBSettings : MonoBehaviour
    {
    }
}
