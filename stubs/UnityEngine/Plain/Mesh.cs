// Stand-in for Unity's Mesh and MeshFilter, plain: a mesh keeps its vertices and triangles; nothing
// is drawn. MeshFilter.mesh hands out the filter's own copy on first read, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private int[] m_triangles = new int[0];

        public Mesh() { }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_triangles.Clone(); }
            set { m_triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public void SetVertices(List<Vector3> inVertices) { m_vertices = inVertices.ToArray(); }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_triangles = new int[0];
        }

        /// <summary>Nothing to do: no bounds or normals are kept.</summary>
        public void RecalculateBounds() { }

        /// <summary>Nothing to do: no bounds or normals are kept.</summary>
        public void RecalculateNormals() { }

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.name = name + " Instance";
            m.m_vertices = (Vector3[])m_vertices.Clone();
            m.m_triangles = (int[])m_triangles.Clone();
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_mesh;
        private bool m_instanced;   // m_mesh is this filter's own copy

        public Mesh sharedMesh
        {
            get { return m_mesh; }
            set { m_mesh = value; m_instanced = false; }
        }

        /// <summary>This filter's own copy of the shared mesh (a new empty one when none).</summary>
        public Mesh mesh
        {
            get
            {
                if (!m_instanced)
                {
                    m_mesh = m_mesh == null ? new Mesh() : m_mesh.Copy();
                    m_instanced = true;
                }
                return m_mesh;
            }
            set { m_mesh = value; m_instanced = value != null; }
        }
    }
}
