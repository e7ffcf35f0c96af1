// Stand-in for Unity's TouchScreenKeyboard and TouchScreenKeyboardType, plain: Open gives a keyboard
// holding the text; no one types here, so it stays open until the host's part sets done/wasCanceled.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default = 0,
        NumberPad = 4,
    }

    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool active { get; set; }
        /// <summary>Host-settable: the user finished typing.</summary>
        public bool done { get; set; }
        /// <summary>Host-settable: the user cancelled.</summary>
        public bool wasCanceled { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection,
            bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            return new TouchScreenKeyboard { text = text ?? "", active = true };
        }
    }
}
