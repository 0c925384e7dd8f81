// Stand-in for the engine's Instantiate: copies a GameObject hierarchy (or a ScriptableObject) the
// way the engine serializes it: the serialized fields of the project's components (public or
// [SerializeField], of serializable types) are copied, references to objects inside the copied
// hierarchy point at their copies, and the rest keep their initial values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static int s_Suspended;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        /// <summary>True while a copy or a scene is being put together: no lifecycle runs until it is whole.</summary>
        internal static bool Suspended => s_Suspended > 0;

        internal static void Suspend() => s_Suspended++;

        internal static void Resume() => s_Suspended--;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var copy = (Object)CopyObject(original, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var objects = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            s_Suspended++;
            try
            {
                clone = CopyTree(sourceObject, parent, objects);
                foreach (KeyValuePair<object, object> pair in objects)
                {
                    if (pair.Key is Component source) CopyFields(source, pair.Value, objects, 0);
                }
                clone.name = sourceObject.name + "(Clone)";
                Transform t = clone.transform;
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation ?? Quaternion.identity;
                }
                else if (parent != null && worldSpace)
                {
                    t.position = sourceObject.transform.position;
                    t.rotation = sourceObject.transform.rotation;
                }
            }
            finally
            {
                s_Suspended--;
            }
            if (!Suspended) Engine.ActiveStateChanged(clone, false);
            return original is Component ? (Object)objects[original] : clone;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (Component component in source.m_Components)
            {
                if (!component) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[component] = copy;
                if (component is Transform) go.m_Transform = (Transform)copy;
            }
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
                if (!go.m_IsAsset) go.m_SceneHandle = parent.gameObject.m_SceneHandle;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyTree(child.gameObject, go.m_Transform, map);
            }
            return go;
        }

        private static object CopyObject(object original, Dictionary<object, object> map, int depth)
        {
            Type type = original.GetType();
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(original, copy, map, depth);
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in CopiedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth + 1));
            }
        }

        /// <summary>The fields a copy takes: every field of the engine's own types that is not marked
        /// [NonSerialized]; of the project's types, the ones the engine serializes.</summary>
        private static FieldInfo[] CopiedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    bool engineType = t.Assembly == s_EngineAssembly;
                    if (engineType || IsSerializedField(f)) fields.Add(f);
                }
            }
            return s_Fields[type] = fields.ToArray();
        }

        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType, 0);
        }

        private static bool IsSerializableType(Type type, int depth)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return type.GetArrayRank() == 1 && depth == 0 && IsSerializableType(type.GetElementType(), depth + 1);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return depth == 0 && IsSerializableType(type.GetGenericArguments()[0], depth + 1);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract) return false;
            return type.Assembly == s_EngineAssembly || type.GetCustomAttribute<SerializableAttribute>() != null && !type.IsGenericTypeDefinition;
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    // A null field stays null in the copy; Unity's serializer turns a null array,
                    // List or serializable class field into an empty one or a new instance.
                    return null;
                case Object unityObject:
                    return map.TryGetValue(unityObject, out object mapped) ? mapped : unityObject;
                case string _:
                    return value;
                case Delegate d:
                    return CopyDelegate(d, map);
                case Array array:
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    return copy;
                }
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > MaxDepth) return value;
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = CopyValue(entry.Value, map, depth);
                return copy;
            }
            if (type.IsValueType)
            {
                if (type.Assembly == s_EngineAssembly && type.Namespace == "UnityEngine") return value;
                object boxed = value;
                CopyFields(value, boxed, map, depth);
                return boxed;
            }
            if (type.Assembly == s_EngineAssembly || type.GetCustomAttribute<SerializableAttribute>() != null)
            {
                return CopyObject(value, map, depth);
            }
            return value;
        }

        private static Delegate CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate copy = single;
                if (single.Target != null && map.TryGetValue(single.Target, out object target))
                {
                    copy = Delegate.CreateDelegate(single.GetType(), target, single.Method);
                }
                result = Delegate.Combine(result, copy);
            }
            return result;
        }
    }
}
