// Stand-in for Unity's Collider, BoxCollider, CapsuleCollider, MeshCollider, BoxCollider2D,
// PhysicMaterial and Collision, plain: shapes keep their values and give their world bounds (the box
// around the shape's corners as the transform places them; a mesh collider by its mesh's vertices,
// none without a mesh). Contacts and rays over them are in Physics.cs.
namespace UnityEngine
{
    public sealed class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }

        /// <summary>The shape's box in local space: false when there is none.</summary>
        internal virtual bool LocalBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }

        /// <summary>World axis-aligned bounds of the local box's corners: false when there is no shape.</summary>
        internal bool WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 lmin, lmax;
            min = max = Vector3.zero;
            if (!LocalBox(out lmin, out lmax)) return false;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3((i & 1) == 0 ? lmin.x : lmax.x, (i & 2) == 0 ? lmin.y : lmax.y, (i & 4) == 0 ? lmin.z : lmax.z));
                Grow(i == 0, p, ref min, ref max);
            }
            return true;
        }

        /// <summary>The box from min to max grown to hold p (or made of p alone when first).</summary>
        internal static void Grow(bool first, Vector3 p, ref Vector3 min, ref Vector3 max)
        {
            if (first) { min = max = p; return; }
            min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
            max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool LocalBox(out Vector3 min, out Vector3 max)
        {
            min = center - size * 0.5f;
            max = center + size * 0.5f;
            return true;
        }
    }

    /// <summary>Along the local y axis.</summary>
    public sealed class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override bool LocalBox(out Vector3 min, out Vector3 max)
        {
            max = new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius);
            min = -max;
            return true;
        }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override bool LocalBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            Vector3[] vertices = sharedMesh != null ? sharedMesh.vertices : new Vector3[0];
            for (int i = 0; i < vertices.Length; i++) Grow(i == 0, vertices[i], ref min, ref max);
            return vertices.Length > 0;
        }
    }

    public sealed class BoxCollider2D : Behaviour
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class Collision
    {
        /// <summary>The other collider's object.</summary>
        public GameObject gameObject { get; internal set; }
        /// <summary>Relative speed of the two bodies.</summary>
        public Vector3 relativeVelocity { get; internal set; }
    }
}
