// Stand-in for the engine's UnityEngine.ScriptableObject: a data asset; CreateInstance runs its
// Awake and OnEnable as the engine does.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(instance, null);
            }
            return instance;
        }

        /// <summary>Marks the asset changed for the editor to save; a running program saves no assets.</summary>
        [Obsolete("Use EditorUtility.SetDirty instead")]
        public void SetDirty()
        {
        }
    }
}
