// Stand-in for Unity's GameObject, real: its component list, active state (Awake/OnEnable/OnDisable
// run when it changes, see PlayerLoop.cs), component look-ups over the Transform hierarchy, Find.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_dontDestroyOnLoad;
        private string m_tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_transform; } }

        /// <summary>
        /// Any int is stored in this stub; Unity accepts only layers 0 to 31 and reports an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored here, and null becomes "Untagged"; Unity throws when the tag is
            // not defined in the project's tag list.
            set { m_tag = value ?? "Untagged"; }
        }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf) return false;
                Transform p = m_transform.m_parent;
                return ReferenceEquals(p, null) || p.m_gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed GameObject is silently ignored in this stub; Unity throws a
            // MissingReferenceException when a destroyed object is used this way.
            if (m_destroyed || m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.HierarchyActiveChanged(this, after);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component of the given type (RequireComponent types first), then Awake/OnEnable if active.</summary>
        internal Component AddComponent(Type type)
        {
            Component c = AddComponentRaw(type);
            if (c is MonoBehaviour && activeInHierarchy) Engine.Activate(c);
            return c;
        }

        /// <summary>Creates and attaches the component without any callback (also used by the cloner).</summary>
        internal Component AddComponentRaw(Type type)
        {
            // Unity raises a MissingReferenceException for a destroyed object rather than this
            // InvalidOperationException.
            if (m_destroyed) throw new InvalidOperationException("The GameObject has been destroyed.");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent asking for invalid type " + type.FullName);

            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    if (!(m_transform is RectTransform)) Transform.ReplaceWithRect(this);
                    return m_transform;
                }
                return m_transform;
            }

            foreach (Type req in RequiredTypes(type))
            {
                if (GetComponentOfType(req) == null) AddComponent(req);
            }

            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        private static IEnumerable<Type> RequiredTypes(Type type)
        {
            // Any attribute named RequireComponent: every Type-valued field or property it holds.
            foreach (object attr in type.GetCustomAttributes(true))
            {
                Type at = attr.GetType();
                if (at.Name != "RequireComponent") continue;
                foreach (FieldInfo f in at.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType == typeof(Type) && f.GetValue(attr) is Type t1) yield return t1;
                }
                foreach (PropertyInfo p in at.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0 && p.GetValue(attr) is Type t2)
                        yield return t2;
                }
            }
        }

        internal Component GetComponentOfType(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T t) return t;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return FindInChildren<T>(this, false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        internal static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return default(T);
            T own = go.GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in go.m_transform.m_children)
            {
                if (child.m_destroyed) continue;
                T found = FindInChildren<T>(child.m_gameObject, includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && c is T t) list.Add(t);
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                if (!child.m_destroyed) CollectInChildren(child.m_gameObject, includeInactive, list);
            }
        }

        internal T FindInParent<T>()
        {
            for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
            {
                GameObject go = t.m_gameObject;
                if (!go.activeInHierarchy) continue;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // ---- Find ----

        /// <summary>The first active GameObject with this name; a name with '/' is a path from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in Engine.AllObjects())
                {
                    if (go.m_destroyed || !ReferenceEquals(go.m_transform.m_parent, null) || go.name != rootName) continue;
                    Transform t = rest == null ? go.m_transform : go.m_transform.Find(rest);
                    if (!ReferenceEquals(t, null) && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.m_destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
