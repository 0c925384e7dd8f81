// Stand-in for the engine's UnityEngine.Events: UnityAction delegates and UnityEvent, whose listeners
// really run on Invoke. The listeners sit in a serialized field, so Instantiate copies them and points
// those aimed inside the copied hierarchy at the copies (as the engine does with persistent listeners,
// which the host wires as a scene file would). Invoke runs the persistent calls with a fixed argument
// (UnityEventTools), then the listeners present when it starts; an exception in a listener goes to
// the caller, as in the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> m_Calls = new List<Delegate>();

        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>A call with the argument a scene file keeps for it.</summary>
        private sealed class PersistentCall
        {
            public UnityAction<bool> Call;
            public bool Argument;
        }

        internal void AddPersistent(UnityAction<bool> call, bool argument) => m_PersistentCalls.Add(new PersistentCall { Call = call, Argument = argument });

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Call(call.Argument);
        }

        public void RemoveAllListeners() => m_Calls.Clear();

        protected void Add(Delegate call)
        {
            if (call != null) m_Calls.Add(call);
        }

        protected void Remove(Delegate call) => m_Calls.Remove(call);

        protected Delegate[] Snapshot() => m_Calls.ToArray();

        private static readonly Dictionary<Type, FieldInfo[]> s_EventFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Gives every serialized UnityEvent field of a new component an empty event, as the
        /// engine's serializer does (a scene or prefab never holds a missing UnityEvent).</summary>
        internal static void CreateMissing(Component component)
        {
            foreach (FieldInfo f in EventFields(component.GetType()))
            {
                if (f.GetValue(component) == null) f.SetValue(component, Activator.CreateInstance(f.FieldType, true));
            }
        }

        private static FieldInfo[] EventFields(Type type)
        {
            if (s_EventFields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(UnityEventBase).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) fields.Add(f);
                }
            }
            return s_EventFields[type] = fields.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate call in Snapshot()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (Delegate call in Snapshot()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
