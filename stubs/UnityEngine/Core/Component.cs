// Stand-in for Unity's Component and Behaviour, plain: the owning GameObject, its Transform, the
// GetComponent forms, and Behaviour.enabled (OnEnable/OnDisable when it changes on an active object).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return ReferenceEquals(m_gameObject, null) ? null : m_gameObject.m_transform; } }

        public override string name
        {
            get { return ReferenceEquals(m_gameObject, null) ? base.name : m_gameObject.name; }
            set { if (ReferenceEquals(m_gameObject, null)) base.name = value; else m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GameObject.FindInChildren<T>(m_gameObject, false);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.FindInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_destroyed || ReferenceEquals(m_gameObject, null) || !m_gameObject.activeInHierarchy) return;
                if (value) Engine.Activate(this);
                else Engine.Deactivate(this, false);
            }
        }
    }
}
