// Stand-in for the copy that Unity's Object.Instantiate makes. A GameObject (or a component's
// GameObject) is cloned with its whole hierarchy and every component; component fields are copied
// member-wise by reflection the way Unity's serializer would: for the game's scripts the public and
// [SerializeField] fields, for the stand-ins in this assembly every field (they stand for native
// state); arrays, lists and [Serializable] classes are copied by value, UnityEngine.Object
// references that point inside the original hierarchy are turned to the clone's counterparts.
// Awake/OnEnable run on the clone once it is built. Any other Object (a material...) is a
// member-wise copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Makes the copy behind Object.Instantiate. CloneTree first builds the whole new hierarchy,
    /// creating each component through its constructor and recording every original-to-clone pair
    /// in one reference-keyed map. Fields are copied only after that, so any reference into the
    /// source tree resolves through the map to its clone. The root is built inactive and is
    /// activated last, after it has been parented and placed.
    /// </summary>
    internal static class Cloner
    {
        private const int MAX_DEPTH = 10;
        private const BindingFlags FIELDS = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_copyable = new Dictionary<Type, bool>();
        private static readonly Dictionary<Type, bool> s_deep = new Dictionary<Type, bool>();
        private static readonly MethodInfo s_memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject srcGo = original as GameObject;
            if (ReferenceEquals(srcGo, null) && original is Component comp) srcGo = comp.m_gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

            if (ReferenceEquals(srcGo, null))
            {
                Object copy = (Object)s_memberwiseClone.Invoke(original, null);
                copy.m_destroyPending = false;
                CopyFields(original, copy, original.GetType(), map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, true, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                for (Type t = p.Key.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                     && t != typeof(Component) && t != typeof(Transform) && t != typeof(RectTransform); t = t.BaseType)
                {
                    CopyDeclaredFields(p.Key, p.Value, t, map, 0);
                }
            }
            root.name = srcGo.name + "(Clone)";

            Transform rt = root.m_transform, st = srcGo.m_transform;
            if (!ReferenceEquals(parent, null) && !parent.m_destroyed)
            {
                rt.m_parent = parent;
                parent.m_children.Add(rt);
            }
            if (placed)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            else if (ReferenceEquals(rt.m_parent, null))
            {
                rt.m_localPosition = st.position;
                rt.m_localRotation = st.rotation;
            }

            // A prefab that the host put in Resources.Prefabs is an asset: kept inactive, cloned active.
            if (srcGo.m_activeSelf || Resources.Prefabs.ContainsValue(srcGo))
            {
                root.m_activeSelf = true;
                if (root.activeInHierarchy) Engine.HierarchyActiveChanged(root, true);
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, bool isRoot, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(src.name);
            g.m_activeSelf = !isRoot && src.m_activeSelf;   // the root stays inactive until it is built
            g.layer = src.layer;
            g.tag = src.tag;
            map[src] = g;

            Transform st = src.m_transform;
            if (st is RectTransform srt)
            {
                Transform.ReplaceWithRect(g);
                RectTransform drt = (RectTransform)g.m_transform;
                drt.m_sizeDelta = srt.m_sizeDelta;
                drt.m_anchoredPosition = srt.m_anchoredPosition;
                drt.m_pivot = srt.m_pivot;
            }
            Transform dt = g.m_transform;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            map[st] = dt;

            foreach (Component c in src.m_components)
            {
                if (c.m_destroyed || c is Transform) continue;
                Component cc;
                try
                {
                    cc = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
                cc.m_gameObject = g;
                g.m_components.Add(cc);
                if (c is Behaviour b) ((Behaviour)cc).m_enabled = b.m_enabled;
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }

            foreach (Transform child in st.m_children)
            {
                if (child.m_destroyed) continue;
                GameObject cg = CloneTree(child.m_gameObject, false, map, pairs);
                cg.m_transform.m_parent = dt;
                dt.m_children.Add(cg.m_transform);
            }
            return g;
        }

        // ---- field copy ----

        private static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        /// <summary>The fields of t (declared there) that a copy carries.</summary>
        private static FieldInfo[] Fields(Type t)
        {
            if (s_fields.TryGetValue(t, out FieldInfo[] fs)) return fs;
            bool all = IsStandIn(t);
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (FieldInfo f in t.GetFields(FIELDS))
            {
                if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                if (!all)
                {
                    if (f.IsInitOnly) continue;
                    if (!f.IsPublic && !HasAttribute(f, "SerializeField")) continue;
                }
                if (!Copyable(f.FieldType)) continue;
                list.Add(f);
            }
            fs = list.ToArray();
            s_fields[t] = fs;
            return fs;
        }

        private static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                string n = a.GetType().Name;
                if (n == name || n == name + "Attribute") return true;
            }
            return false;
        }

        /// <summary>Types whose values a copy carries: the rest keep the clone's own initial value.</summary>
        private static bool Copyable(Type t)
        {
            if (s_copyable.TryGetValue(t, out bool ok)) return ok;
            s_copyable[t] = false;   // guards recursion
            // Unity's serializer copies a custom struct field only when the struct is
            // [Serializable], and it skips nested lists and arrays of arrays. This stub accepts
            // any struct, and any list or one-dimensional array whose element type is itself
            // copyable.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) ok = true;
            else if (typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t == typeof(object)) ok = false;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = Copyable(t.GetGenericArguments()[0]);
            else if (t.IsValueType) ok = true;
            else if (t.IsAbstract || t.Assembly == typeof(object).Assembly) ok = false;
            else ok = IsStandIn(t) || t.IsDefined(typeof(SerializableAttribute), false);
            s_copyable[t] = ok;
            return ok;
        }

        private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                CopyDeclaredFields(src, dst, t, map, depth);
            }
        }

        private static void CopyDeclaredFields(object src, object dst, Type t, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(t))
            {
                f.SetValue(dst, Copy(f.GetValue(src), map, depth));
            }
        }

        private static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            // A null field of a [Serializable] class type stays null in this clone. Unity's
            // serializer does not keep nulls for such classes and gives the clone a new instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), map, depth), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(Copy(e, map, depth));
                return copy;
            }
            if (t.IsValueType)
            {
                if (!NeedsDeep(t)) return v;
                object boxed = RuntimeHelpers.GetObjectValue(v);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Copyable(f.FieldType)) f.SetValue(boxed, Copy(f.GetValue(boxed), map, depth + 1));
                }
                return boxed;
            }
            if (depth >= MAX_DEPTH || !Copyable(t)) return null;
            object inst;
            try
            {
                inst = Activator.CreateInstance(t, true);
            }
            catch (Exception)
            {
                inst = RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(v, inst, t, map, depth + 1);
            return inst;
        }

        /// <summary>Whether a struct holds anything but plain values (then its fields are copied one by one).</summary>
        private static bool NeedsDeep(Type t)
        {
            if (s_deep.TryGetValue(t, out bool deep)) return deep;
            s_deep[t] = false;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum) continue;
                if (ft.IsValueType && !NeedsDeep(ft)) continue;
                deep = true;
                break;
            }
            s_deep[t] = deep;
            return deep;
        }
    }
}
