// Stand-in for Unity's UnityEngine.UI Graphic, Text, Image and RawImage, plain: they keep what the
// game sets and draw nothing. Text.preferredWidth is an estimate (no font files here): the widest
// line at half an em per ASCII character and a full em per other character.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;

        public float preferredWidth
        {
            get
            {
                float widest = 0f, line = 0f;
                foreach (char ch in text ?? "")
                {
                    if (ch == '\n') { line = 0f; continue; }
                    if (char.IsControl(ch)) continue;
                    line += Font.Advance(ch, fontSize);
                    if (line > widest) widest = line;
                }
                return widest;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        /// <summary>0..1, clamped as Unity does.</summary>
        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }
        private float m_fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
