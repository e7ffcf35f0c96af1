// Stand-in for Unity's TextMesh, TextAnchor, Font and CharacterInfo, plain: the text settings are
// kept; nothing is drawn. Glyph widths are an estimate (no font files here): half an em for ASCII,
// a full em for other characters (kana, kanji, full-width forms).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter,
    }

    public struct CharacterInfo
    {
        /// <summary>Advance of the glyph in pixels.</summary>
        public int width;
    }

    public class Font : Object
    {
        /// <summary>Size used when the caller gives none (Unity's dynamic font default).</summary>
        internal const int DEFAULT_SIZE = 16;

        /// <summary>A blank placeholder (as Resources gives back).</summary>
        public Font() { }

        /// <summary>Estimated advance of ch at the given size in pixels.</summary>
        internal static float Advance(char ch, int size)
        {
            return ch < 0x80 ? size * 0.5f : size;
        }

        /// <summary>The estimated glyph at the default size; false only for control characters.</summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            info = new CharacterInfo();
            if (char.IsControl(ch)) return false;
            info.width = (int)Advance(ch, DEFAULT_SIZE);
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        /// <summary>0: the font's own size, as Unity.</summary>
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public Font font { get; set; }
    }
}
