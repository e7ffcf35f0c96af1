// Stand-in for Unity's Material, plain: named colour, float and texture-offset properties kept in
// tables ("_Color" is color); no shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        internal bool m_isInstance;   // a renderer's own copy

        public Material() { }

        /// <summary>A copy of source's properties, named "(source) (Instance)" as Unity names it.</summary>
        public Material(Material source)
        {
            if (ReferenceEquals(source, null)) return;
            name = source.name + " (Instance)";
            renderQueue = source.renderQueue;
            foreach (var kv in source.m_colors) m_colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_floats) m_floats[kv.Key] = kv.Value;
            foreach (var kv in source.m_offsets) m_offsets[kv.Key] = kv.Value;
        }

        /// <summary>The "_Color" property (white until set).</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>Geometry queue (2000) until set.</summary>
        public int renderQueue { get; set; } = 2000;

        public void SetColor(string name, Color value) { m_colors[name] = value; }

        private Color GetColor(string name)
        {
            Color c;
            return m_colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetFloat(string name, float value) { m_floats[name] = value; }

        public float GetFloat(string name)
        {
            float f;
            return m_floats.TryGetValue(name, out f) ? f : 0f;
        }

        public void SetTextureOffset(string name, Vector2 value) { m_offsets[name] = value; }
    }
}
