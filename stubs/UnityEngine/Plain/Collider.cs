// Stand-in for Unity's Collider, BoxCollider, CapsuleCollider, MeshCollider, BoxCollider2D,
// PhysicMaterial and Collision, plain: shapes keep their values; there is no physics scene, so
// nothing collides (a Collision is only what the host's part builds and hands to OnCollision*).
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
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class BoxCollider2D : Behaviour
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class Collision
    {
        /// <summary>The other object (set by the host's part).</summary>
        public GameObject gameObject { get; set; }
        /// <summary>Relative speed of the two bodies (set by the host's part).</summary>
        public Vector3 relativeVelocity { get; set; }
    }
}
