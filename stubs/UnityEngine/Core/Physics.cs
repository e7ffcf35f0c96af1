// Stand-in for Unity's Physics and RaycastHit, plain: in the frame driver's fixed step each active,
// non-kinematic Rigidbody gets gravity (useGravity) and moves by its velocity; then the colliders of
// each body are checked against the other enabled colliders by their world bounds, and a new overlap
// sends OnTriggerEnter (either is a trigger) or OnCollisionEnter (at least one body not kinematic)
// to both objects, OnTriggerStay/OnCollisionStay while it lasts. A moving body's solid collider that
// overlaps a solid one with no body or a kinematic one is pushed out along the axis of the smallest
// overlap of their bounds, its velocity toward the other on that axis set to 0; nothing else (no
// response between moving bodies, no friction, bounce or rotation dynamics). Raycast finds the
// nearest enabled collider on the ray (a box as an oriented box, the others by their bounds; not
// from inside; layer 2, "Ignore Raycast", left out).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            if (dir == Vector3.zero) return false;
            foreach (Collider c in Colliders())
            {
                if (c.gameObject.layer == 2) continue;
                Vector3 min, max, o = origin, d = dir, normal;
                float t;
                Transform tr = c.transform;
                BoxCollider box = c as BoxCollider;
                if (box != null)
                {
                    // In the box's own space: the same ray parameter, the box axis-aligned.
                    o = tr.InverseTransformPoint(origin);
                    d = tr.InverseTransformPoint(origin + dir) - o;
                    box.LocalBox(out min, out max);
                }
                else if (!c.WorldBounds(out min, out max)) continue;
                if (!Slab(o, d, min, max, out t, out normal) || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit(c, origin + dir * t, box != null ? (tr.rotation * normal).normalized : normal);
            }
            return hitInfo.collider != null;
        }

        /// <summary>Where the ray o + d t (t ≥ 0, o outside) enters the box, and the face's normal.</summary>
        private static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            normal = Vector3.zero;
            t = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = Axis(o, axis), da = Axis(d, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                if (Math.Abs(da) < 1E-9f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t0 = (lo - oa) / da, t1 = (hi - oa) / da;
                if (Math.Min(t0, t1) > enter)
                {
                    enter = Math.Min(t0, t1);
                    normal = Unit(axis) * -Math.Sign(da);
                }
                exit = Math.Min(exit, Math.Max(t0, t1));
            }
            t = enter;
            return enter >= 0f && enter <= exit;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        /// <summary>The world axis of that number (0 x, 1 y, 2 z).</summary>
        private static Vector3 Unit(int axis)
        {
            return axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
        }

        /// <summary>Enabled colliders on active objects.</summary>
        private static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                {
                    if (c is Collider col && !col.m_destroyed && col.enabled) list.Add(col);
                }
            }
            return list;
        }

        /// <summary>The frame driver's fixed step: bodies move, then contacts are sent.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.AllObjects().ToArray())
            {
                Rigidbody rb = go.m_destroyed || !go.activeInHierarchy ? null : go.GetComponent<Rigidbody>();
                if (!Moving(rb)) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            // Each shaped collider once: its body (the first Rigidbody up its parents) and world bounds.
            var shapes = new List<(Collider col, Rigidbody body, Vector3 min, Vector3 max)>();
            foreach (Collider c in Colliders())
            {
                Vector3 min, max;
                if (c.WorldBounds(out min, out max)) shapes.Add((c, c.GetComponentInParent<Rigidbody>(), min, max));
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    var a = shapes[i];   // read again: a push-out moves the bounds
                    var b = shapes[j];
                    if (a.body == b.body) continue;   // one body, or neither has one
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    bool trigger = a.col.isTrigger || b.col.isTrigger;
                    if (!trigger && !Moving(a.body) && !Moving(b.body)) continue;
                    now.Add((a.col, b.col));
                    bool stay = s_contacts.Contains((a.col, b.col));
                    Vector3 va = a.body != null ? a.body.velocity : Vector3.zero, vb = b.body != null ? b.body.velocity : Vector3.zero;
                    if (!trigger && Moving(a.body) != Moving(b.body))
                    {
                        if (Moving(a.body)) PushOut(shapes, i, j);
                        else PushOut(shapes, j, i);
                    }
                    Contact(a.col, a.body, b.col, trigger, stay, vb - va);
                    Contact(b.col, b.body, a.col, trigger, stay, va - vb);
                }
            }
            s_contacts = now;
        }

        private static bool Moving(Rigidbody _body)
        {
            return _body != null && !_body.isKinematic;
        }

        /// <summary>The moving shape's body out of the other shape along the axis of least overlap (the shorter way out); its shapes' bounds move with it.</summary>
        private static void PushOut(List<(Collider col, Rigidbody body, Vector3 min, Vector3 max)> _shapes, int _moving, int _other)
        {
            var m = _shapes[_moving];
            var o = _shapes[_other];
            int axis = 0;
            float depth = float.PositiveInfinity, sign = 1f;
            for (int k = 0; k < 3; k++)
            {
                // The shorter way out on this axis: up past the other's max or down past its min.
                float up = Axis(o.max, k) - Axis(m.min, k), down = Axis(m.max, k) - Axis(o.min, k);
                if (Math.Min(up, down) >= depth) continue;
                depth = Math.Min(up, down);
                axis = k;
                sign = up <= down ? 1f : -1f;
            }
            Vector3 unit = Unit(axis);
            Vector3 shift = unit * (sign * depth);
            m.body.transform.position += shift;
            Vector3 v = m.body.velocity;
            if (Axis(v, axis) * sign < 0f) m.body.velocity = v - unit * Axis(v, axis);
            for (int k = 0; k < _shapes.Count; k++)
            {
                var s = _shapes[k];
                if (s.body == m.body) _shapes[k] = (s.col, s.body, s.min + shift, s.max + shift);
            }
        }

        /// <summary>OnTrigger*/OnCollision* to the collider's object and its body's.</summary>
        private static void Contact(Collider self, Rigidbody body, Collider other, bool trigger, bool stay, Vector3 relative)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + (stay ? "Stay" : "Enter");
            object arg = trigger ? (object)other : new Collision { gameObject = other.gameObject, relativeVelocity = relative };
            Engine.SendMessage(self.gameObject, message, arg);
            if (body != null && body.gameObject != self.gameObject) Engine.SendMessage(body.gameObject, message, arg);
        }

        internal static void Clear()
        {
            s_contacts.Clear();
        }
    }

    public struct RaycastHit
    {
        private Collider m_collider;
        private Vector3 m_point;
        private Vector3 m_normal;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal)
        {
            m_collider = collider;
            m_point = point;
            m_normal = normal;
        }

        public Collider collider { get { return m_collider; } }

        public Vector3 point { get { return m_point; } }

        public Vector3 normal { get { return m_normal; } }

        public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
    }
}
