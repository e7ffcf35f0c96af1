// Stand-in for Unity's Physics and RaycastHit, plain: there is no physics scene, so a raycast hits
// nothing; gravity keeps the value set.
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public struct RaycastHit
    {
        private Collider m_collider;
        private Vector3 m_point;
        private Vector3 m_normal;

        public Collider collider { get { return m_collider; } }

        public Vector3 point { get { return m_point; } }

        public Vector3 normal { get { return m_normal; } }

        public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
    }
}
