// Stand-in for Unity's Resources, AsyncOperation and ResourceRequest, plain: art types come back as a
// blank placeholder (made by its public parameterless constructor) named after the path, the same
// one for the same path; prefabs (GameObject, components) are not here, so those loads give null.
// LoadAsync is done at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> s_loaded = new Dictionary<(Type, string), Object>();

        /// <summary>A prefab load: no prefabs here, so null.</summary>
        public static Object Load(string path)
        {
            return null;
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
