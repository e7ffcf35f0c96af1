// Stand-in for Unity's WWW, only EscapeURL (real): the text's bytes in the given encoding, a space
// as '+', letters, digits and the unreserved marks kept, every other byte as %xx (lower-case hex).
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private const string KEEP = "-_.*()~";

        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if (b == 0x20) sb.Append('+');
                else if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || KEEP.IndexOf(c) >= 0)
                    sb.Append(c);
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
