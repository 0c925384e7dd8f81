// The engine's own part that the host drives (not an engine API): runs frames, calls the
// components' lifecycle messages by name, resumes coroutines and Invoke calls, destroys objects
// at the end of the frame, and holds the host's switches (building prefabs, resetting).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>While true, new GameObjects are prefabs (assets): outside any scene, with no lifecycle.</summary>
        public static bool BuildingAssets;

        /// <summary>Seconds of game time that one frame advances.</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static bool InFrame;
        private static float s_FixedAccumulator;
        private static readonly List<(Object target, float time)> s_PendingDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Queue<MonoBehaviour> s_NeedStart = new Queue<MonoBehaviour>();

        internal sealed class Invocation
        {
            public readonly string MethodName;
            public readonly float Time;

            public Invocation(string methodName, float time) { MethodName = methodName; Time = time; }
        }

        // ---- the frame ----

        /// <summary>Runs one frame: the scene loads asked for in the frame before (as the engine's LoadScene,
        /// which loads in the next frame), Start, the fixed steps (FixedUpdate, physics), Update, coroutines
        /// and Invoke, LateUpdate, end-of-frame coroutines, destruction, input edges.</summary>
        public static void RunFrame()
        {
            InFrame = true;
            try
            {
                SceneManagement.SceneManager.ProcessPendingLoads();
                // Each frame moves game time on by the fixed FrameTime, however much real time
                // passed; in the engine deltaTime follows how long the frame really took.
                Time.BeginFrame(FrameTime);
                RunStarts();
                s_FixedAccumulator += Time.deltaTime;
                while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.BeginFixedStep();
                    ForEachBehaviour(mb => CallMessage(mb, "FixedUpdate"));
                    Physics.Simulate(Time.fixedDeltaTime);
                    ForEachBehaviour(mb => ResumeCoroutines(mb, Coroutine.WakeReason.FixedUpdate), true);
                    Time.EndFixedStep();
                }
                RunStarts();
                ForEachBehaviour(mb => CallMessage(mb, "Update"));
                ForEachBehaviour(mb =>
                {
                    RunInvokes(mb);
                    ResumeCoroutines(mb, Coroutine.WakeReason.Update);
                }, true);
                ForEachBehaviour(mb => CallMessage(mb, "LateUpdate"));
                ForEachBehaviour(mb => ResumeCoroutines(mb, Coroutine.WakeReason.EndOfFrame), true);
                ProcessDestroys();
            }
            finally
            {
                InFrame = false;
                Input.EndFrame();
            }
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime));
            for (int i = 0; i < frames; i++) RunFrame();
        }

        /// <summary>Ends the run as the engine does on quit: OnApplicationQuit everywhere, prefs saved.</summary>
        public static void Shutdown()
        {
            // Only OnApplicationQuit is sent here. On quit the engine also tears the scene down,
            // calling OnDisable and OnDestroy on its behaviours, which this does not do.
            ForEachBehaviour(mb => CallMessage(mb, "OnApplicationQuit"));
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object, scene, timer, input state and registration (a fresh start).</summary>
        public static void Reset()
        {
            GameObject.ForgetAll();
            s_PendingDestroy.Clear();
            s_NeedStart.Clear();
            s_FixedAccumulator = 0f;
            QuitRequested = false;
            BuildingAssets = false;
            Time.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            SceneManagement.SceneManager.Reset();
            Shader.Reset();
            RenderSettings.Reset();
            QualitySettings.Reset();
            Screen.Reset();
            Input.Reset();
            Cursor.Reset();
            Contacts.Reset();
        }

        private static void ForEachBehaviour(Action<MonoBehaviour> action, bool evenDisabled = false)
        {
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && (evenDisabled || mb.enabled && mb.m_Started) && go.activeInHierarchy)
                    {
                        Guard(mb, () => action(mb));
                    }
                }
            }
        }

        private static void RunStarts()
        {
            while (s_NeedStart.Count > 0)
            {
                MonoBehaviour mb = s_NeedStart.Dequeue();
                if (mb.m_Destroyed || mb.m_Started) continue;
                if (!mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                Guard(mb, () => CallMessage(mb, "Start"));
            }
        }

        private static void Guard(MonoBehaviour mb, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Debug.LogException(inner, mb);
            }
        }

        private static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.m_Invokes.Count == 0) return;
            foreach (Invocation invocation in mb.m_Invokes.ToArray())
            {
                if (invocation.Time > Time.time) continue;
                mb.m_Invokes.Remove(invocation);
                CallMessage(mb, invocation.MethodName);
            }
        }

        private static void ResumeCoroutines(MonoBehaviour mb, Coroutine.WakeReason reason)
        {
            if (mb.m_Coroutines.Count == 0) return;
            foreach (Coroutine c in mb.m_Coroutines.ToArray())
            {
                if (!mb.gameObject.activeInHierarchy) break;
                c.Step(reason);
                if (c.Finished) mb.m_Coroutines.Remove(c);
            }
        }

        // ---- messages ----

        /// <summary>Calls a method by name on a behaviour, private ones too; returns whether it has one.
        /// A method with one parameter gets the given argument.</summary>
        public static bool CallMessage(MonoBehaviour target, string methodName, object argument = null)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
            object result = method.Invoke(target, args);
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // Update included. The engine allows this only for some messages, such as Start and
            // the collision ones, and logs an error for an Update written as a coroutine.
            if (result is System.Collections.IEnumerator routine && target.isActiveAndEnabled)
            {
                target.StartCoroutine(routine);
            }
            return true;
        }

        /// <summary>Calls a message on every behaviour of the object, disabled ones too (as the engine sends
        /// its physics messages), catching what they throw.</summary>
        internal static void SendToBehaviours(GameObject go, string methodName, object argument)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Guard(mb, () => CallMessage(mb, methodName, argument));
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        if (m.GetParameters().Length == 0) break;
                    }
                }
            }
            s_Methods[(type, name)] = found;
            return found;
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour mb && component.gameObject.activeInHierarchy)
            {
                Awaken(mb);
            }
        }

        internal static void ComponentRemoved(Component component, bool wasActive)
        {
            if (!(component is MonoBehaviour mb)) return;
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Guard(mb, () => CallMessage(mb, "OnDisable"));
            }
            mb.StopAllCoroutines();
            if (mb.m_Awoken) Guard(mb, () => CallMessage(mb, "OnDestroy"));
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mb) || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.m_OnEnableCalled)
            {
                if (!mb.m_Awoken) Awaken(mb);
                else EnableNow(mb);
            }
            else if (!mb.enabled && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Guard(mb, () => CallMessage(mb, "OnDisable"));
            }
        }

        /// <summary>After an object's own or inherited activity may have changed: wakes and enables
        /// what became active, disables what became inactive (and stops its coroutines).</summary>
        internal static void ActiveStateChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive) return;
            foreach (GameObject g in go.SelfAndDescendants(true))
            {
                if (!g.activeInHierarchy && isActive) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (isActive)
                    {
                        if (!mb.m_Awoken) Awaken(mb);
                        else if (mb.enabled && !mb.m_OnEnableCalled) EnableNow(mb);
                    }
                    else
                    {
                        if (mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = false;
                            Guard(mb, () => CallMessage(mb, "OnDisable"));
                        }
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        /// <summary>Calls OnDisable on every enabled behaviour of the object and its descendants.</summary>
        internal static void DisableAll(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants(true))
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Guard(mb, () => CallMessage(mb, "OnDisable"));
                    }
                }
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.m_Awoken || Cloner.Suspended) return;
            mb.m_Awoken = true;
            Guard(mb, () => CallMessage(mb, "Awake"));
            if (!mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy) EnableNow(mb);
        }

        private static void EnableNow(MonoBehaviour mb)
        {
            mb.m_OnEnableCalled = true;
            Guard(mb, () => CallMessage(mb, "OnEnable"));
            if (!mb.m_Started) s_NeedStart.Enqueue(mb);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            s_PendingDestroy.Add((target, Time.time + delay));
        }

        private static void ProcessDestroys()
        {
            foreach (var pending in s_PendingDestroy.ToArray())
            {
                if (pending.time > Time.time) continue;
                s_PendingDestroy.Remove(pending);
                if (pending.target) pending.target.DestroyNow();
            }
        }
    }
}
