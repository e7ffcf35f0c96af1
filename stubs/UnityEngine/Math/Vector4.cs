// Stand-in for Unity's UnityEngine.Vector4: plain four-float value (src only reads x, y, z, w).
namespace UnityEngine
{
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }
}
