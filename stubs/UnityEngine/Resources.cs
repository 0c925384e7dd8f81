// Stand-in for the engine's UnityEngine.Resources: the assets the host has registered by path.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>Host: makes an asset loadable under a path.</summary>
        public static void Register(string path, Object asset) => s_Assets[path] = asset;

        public static Object Load(string path) => s_Assets.TryGetValue(path, out Object asset) ? asset : null;

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>Forgets the registered assets; they count as destroyed for whoever still holds one.</summary>
        internal static void Reset()
        {
            foreach (Object asset in s_Assets.Values) asset.m_Destroyed = true;
            s_Assets.Clear();
        }
    }
}
