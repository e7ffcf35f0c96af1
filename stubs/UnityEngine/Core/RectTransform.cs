// Stand-in for Unity's RectTransform, plain: sizeDelta, anchoredPosition and pivot are values it
// keeps; rect is the size placed around the pivot. AddComponent<RectTransform>() swaps the Transform.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_anchoredPosition = Vector2.zero;
        internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = value; }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { m_pivot = value; }
        }

        public Rect rect
        {
            get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
        }
    }
}
