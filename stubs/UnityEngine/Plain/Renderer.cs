// Stand-in for Unity's Renderer and its kinds (MeshRenderer, SpriteRenderer, SkinnedMeshRenderer,
// TrailRenderer), plain: they keep what the game sets and draw nothing, so isVisible is false.
// material/materials hand out this renderer's own copy on first read, as Unity does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_enabled = true;
        private Material[] m_materials = new Material[0];
        private bool m_instanced;   // m_materials already hold this renderer's own copies

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>Nothing is drawn here, so no camera ever sees it.</summary>
        public bool isVisible { get { return false; } }

        /// <summary>A box at the transform's position; there is no geometry to measure.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
        }

        /// <summary>The first material, copied for this renderer on first read (a new one when none).</summary>
        public Material material
        {
            get
            {
                if (m_materials.Length == 0)
                {
                    m_materials = new Material[] { new Material() };
                    m_instanced = true;
                }
                Instance();
                return m_materials[0];
            }
            set
            {
                if (m_materials.Length == 0) m_materials = new Material[1];
                m_materials[0] = value;
                m_instanced = false;
            }
        }

        /// <summary>A new array of this renderer's own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])m_materials.Clone();
            }
            set
            {
                m_materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_instanced = false;
            }
        }

        private void Instance()
        {
            if (m_instanced) return;
            for (int i = 0; i < m_materials.Length; i++)
            {
                Material m = m_materials[i];
                if (m != null && !m.m_isInstance) m_materials[i] = new Material(m) { m_isInstance = true };
            }
            m_instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
