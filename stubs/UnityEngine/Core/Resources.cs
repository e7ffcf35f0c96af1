// Stand-in for Unity's Resources, AsyncOperation and ResourceRequest, plain: art types come back as a
// blank placeholder (made by its public parameterless constructor) named after the path, the same
// one for the same path; prefabs (GameObject, components) are not here, so those loads give null
// unless the host's part (a test) has put a prefab of its own at that path with Prefabs (built
// inactive: an asset, which no scene holds; copies come out active); a component type gives that
// component of the prefab. LoadAsync is done at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> s_loaded = new Dictionary<(Type, string), Object>();

        /// <summary>Host hook: prefabs that the host's part built, by path (none unless a test adds one).</summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        /// <summary>A prefab load: null unless the host's part has put one at that path.</summary>
        public static Object Load(string path)
        {
            return path != null && Prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Placeholder(typeof(T), path);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Placeholder(typeof(T), path));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        private static Object Placeholder(Type type, string path)
        {
            if (type == typeof(GameObject)) return Load(path);
            if (typeof(Component).IsAssignableFrom(type)) return Load(path) is GameObject prefab ? prefab.GetComponentOfType(type) : null;
            if (path == null || type == typeof(Object) || type.IsAbstract
                || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)
                || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            var key = (type, path);
            if (s_loaded.TryGetValue(key, out Object o) && o) return o;
            o = (Object)Activator.CreateInstance(type);
            o.name = path;
            s_loaded[key] = o;
            return o;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }

        public bool isDone { get { return true; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly Object m_asset;

        internal ResourceRequest(Object asset)
        {
            m_asset = asset;
        }

        public Object asset { get { return m_asset; } }
    }
}
