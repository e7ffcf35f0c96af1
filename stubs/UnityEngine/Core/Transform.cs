// Stand-in for Unity's Transform, real: parent/children, local values composed into world position,
// rotation and scale (TRS, scale taken per axis), Find by path, enumeration of the children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        protected internal Transform() { }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// Unity's SetParent(Transform, bool) is public, but here it is internal, so outside code
        /// only has the one-argument form and the parent setter, both of which keep world position,
        /// rotation and scale.
        /// </summary>
        internal void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            for (Transform t = p; !ReferenceEquals(t, null); t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot set the parent of '" + name + "' to itself or one of its children.");
                    return;
                }
            }
            GameObject go = m_gameObject;
            bool before = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;

            if (!ReferenceEquals(m_parent, null)) m_parent.m_children.Remove(this);
            m_parent = p;
            if (!ReferenceEquals(p, null)) p.m_children.Add(this);

            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool after = go.activeInHierarchy;
            if (before != after) Engine.HierarchyActiveChanged(go, after);
        }

        private static float Div(float a, float b)
        {
            return Math.Abs(b) < 1e-12f ? a : a / b;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.m_parent, null)) t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            // Unity throws a UnityException with this message, but this stub throws
            // ArgumentOutOfRangeException, so a catch written for one type will not catch the
            // other.
            if (index < 0 || index >= m_children.Count)
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return m_children[index];
        }

        /// <summary>Finds a descendant by name or by a '/'-separated path of names (inactive ones too).</summary>
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_children)
                {
                    if (!c.m_destroyed && c.m_gameObject.name == part) { next = c; break; }
                }
                if (ReferenceEquals(next, null)) return null;
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator()
        {
            return new ChildEnumerator(this);
        }

        private sealed class ChildEnumerator : IEnumerator
        {
            private readonly Transform m_owner;
            private int m_index = -1;

            public ChildEnumerator(Transform owner) { m_owner = owner; }

            public object Current { get { return m_owner.GetChild(m_index); } }

            public bool MoveNext()
            {
                m_index++;
                return m_index < m_owner.childCount;
            }

            public void Reset() { m_index = -1; }
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = Normalized(value); }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Normalized(Quaternion.Euler(value)); }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
            set
            {
                Quaternion q = Normalized(value);
                m_localRotation = ReferenceEquals(m_parent, null) ? q : Normalized(Quaternion.Inverse(m_parent.rotation) * q);
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Unity derives lossyScale from the world matrix, but this stub multiplies per axis
            // and ignores rotation. For a child turned 90° about z under a parent scaled (2,1,1),
            // Unity reports about (1,2,1), while this gives (2,1,1).
            get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        // ---- conversions ----

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, position);
            return ReferenceEquals(m_parent, null) ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = ReferenceEquals(m_parent, null) ? position : m_parent.InverseTransformPoint(position);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
        }

        // ---- movement ----

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        // ---- helpers ----

        internal static Quaternion Normalized(Quaternion q)
        {
            double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
            if (n < 1e-9) return Quaternion.identity;   // e.g. new Quaternion(): Unity treats it as no rotation
            if (Math.Abs(n - 1.0) < 1e-6) return q;
            return new Quaternion((float)(q.x / n), (float)(q.y / n), (float)(q.z / n), (float)(q.w / n));
        }

        /// <summary>Swaps a GameObject's plain Transform for a RectTransform, keeping place and children.</summary>
        internal static void ReplaceWithRect(GameObject go)
        {
            Transform old = go.m_transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = go;
            rt.m_parent = old.m_parent;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            foreach (Transform c in old.m_children)
            {
                c.m_parent = rt;
                rt.m_children.Add(c);
            }
            old.m_children.Clear();
            if (!ReferenceEquals(old.m_parent, null))
            {
                int i = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[i] = rt;
            }
            old.m_parent = null;
            go.m_transform = rt;
            go.m_components[go.m_components.IndexOf(old)] = rt;
            old.m_destroyed = true;
        }
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }
}
