// Stand-in for Unity's UnityEngine.Bounds: an axis-aligned box as center and size.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }
}
