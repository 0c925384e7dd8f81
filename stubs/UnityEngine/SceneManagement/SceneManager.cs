// Stand-in for the engine's UnityEngine.SceneManagement: scenes are built by builders that the host
// registers by build index and name; loading one clears the objects of the loaded scenes (not those
// kept by DontDestroyOnLoad) and runs its builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_Handle;

        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private sealed class SceneBuilder
        {
            public int Index;
            public string Name;
            public Action Build;
        }

        private sealed class PendingLoad
        {
            public SceneBuilder Builder;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        private static readonly List<SceneBuilder> s_Builders = new List<SceneBuilder>();
        private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        private static readonly Dictionary<int, Scene> s_Loaded = new Dictionary<int, Scene>();
        private static int s_NextHandle = 1;
        private static Scene s_Active;

        internal static int ActiveHandle => s_Active.m_Handle;

        /// <summary>Host: registers how to build the scene with this build index and name.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_Builders.RemoveAll(b => b.Index == buildIndex || b.Name == name);
            s_Builders.Add(new SceneBuilder { Index = buildIndex, Name = name, Build = build });
        }

        public static int sceneCountInBuildSettings => s_Builders.Count;

        public static Scene GetActiveScene() => s_Active;

        internal static Scene GetSceneByHandle(int handle) => s_Loaded.TryGetValue(handle, out Scene scene) ? scene : default(Scene);

        internal static string PathOf(int buildIndex) => Find(buildIndex, null)?.Name ?? "";

        public static void LoadScene(int sceneBuildIndex) => Queue(Find(sceneBuildIndex, null), LoadSceneMode.Single, $"#{sceneBuildIndex}");

        public static void LoadScene(string sceneName) => Queue(Find(-1, sceneName), LoadSceneMode.Single, sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(Find(-1, sceneName), mode, sceneName);
        }

        private static SceneBuilder Find(int index, string name)
        {
            return s_Builders.Find(b => name != null ? b.Name == name || b.Name.EndsWith("/" + name) : b.Index == index);
        }

        private static AsyncOperation Queue(SceneBuilder builder, LoadSceneMode mode, string asked)
        {
            if (builder == null)
            {
                Debug.LogError($"Scene '{asked}' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var pending = new PendingLoad { Builder = builder, Mode = mode, Operation = new AsyncOperation() };
            s_Pending.Add(pending);
            // Outside a frame the load runs at once, before this call returns, unlike Unity, where
            // LoadScene takes effect on a later frame.
            if (!Engine.InFrame) ProcessPendingLoads();
            return pending.Operation;
        }

        /// <summary>Loads what was asked for: a single load clears the scene objects first.</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad load = s_Pending[0];
                s_Pending.RemoveAt(0);
                if (load.Mode == LoadSceneMode.Single)
                {
                    // The engine leaves the order open: the objects made last go first.
                    foreach (GameObject go in System.Linq.Enumerable.Reverse(GameObject.SceneObjects()))
                    {
                        if (go.transform.parent == null && !go.m_DontDestroyOnLoad) go.DestroyNow();
                    }
                    s_Loaded.Clear();
                }
                var scene = new Scene { m_Handle = s_NextHandle++, name = load.Builder.Name, buildIndex = load.Builder.Index };
                s_Loaded[scene.m_Handle] = scene;
                Scene previous = s_Active;
                s_Active = scene;
                // As when a scene file loads: every object exists before the first Awake runs.
                Cloner.Suspend();
                try
                {
                    load.Builder.Build();
                }
                finally
                {
                    Cloner.Resume();
                }
                foreach (GameObject go in GameObject.SceneObjects())
                {
                    if (go.m_SceneHandle == scene.m_Handle && go.transform.parent == null) Engine.ActiveStateChanged(go, false);
                }
                if (load.Mode == LoadSceneMode.Additive) s_Active = previous;
                // The operation is done as soon as the builder has run. Unity instead completes an
                // asynchronous load over later frames.
                load.Operation.isDone = true;
            }
        }

        internal static void Reset()
        {
            s_Builders.Clear();
            s_Pending.Clear();
            s_Loaded.Clear();
            s_Active = default(Scene);
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) => SceneManager.PathOf(buildIndex);
    }
}
