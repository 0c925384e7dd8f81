/*
 * Extension helpers for a GameObject and its components. One walks the transform hierarchy to
 * assign layers, one reuses or adds a component, and one copies a component's state by reflection
 * onto another component of the same runtime type.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// An ignorelayer of -1 protects no layer; any other value makes objects already on that layer
    /// keep it. With onlyColliders, objects without a Collider keep their layer, but their children
    /// are still visited.
    /// </summary>
    public static void SetLayerRecursively(this GameObject obj, int layer, int ignorelayer = -1, bool onlyColliders = false)
    {
        if (!onlyColliders || (bool)obj.GetComponent<Collider>())
        {
            if (ignorelayer != -1)
            {
                if (obj.layer != ignorelayer)
                {
                    obj.layer = layer;
                }
            }
            else
            {
                obj.layer = layer;
            }
        }
        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, layer, ignorelayer, onlyColliders);
        }
    }

    public static T FetchComponent<T>(this GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component != null)
        {
            return component;
        }
        return obj.AddComponent<T>();
    }

    public static T AddComponent<T>(this GameObject go, T template) where T : Component
    {
        // If template's runtime type is a subclass of T, the added T differs from it, so GetCopyOf
        // returns null and the new component stays attached without copied values.
        return go.AddComponent<T>().GetCopyOf(template);
    }

    public static T GetCopyOf<T>(this Component comp, T other) where T : Component
    {
        Type type = comp.GetType();
        if (type != other.GetType())
        {
            return null;
        }
        // DeclaredOnly limits the copy to members declared on the exact runtime type, so inherited
        // fields and properties are not copied. Property setters that throw are skipped silently,
        // but field writes are not guarded.
        BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (PropertyInfo property in type.GetProperties(flags))
        {
            if (property.CanWrite)
            {
                try
                {
                    property.SetValue(comp, property.GetValue(other, null), null);
                }
                catch
                {
                }
            }
        }
        foreach (FieldInfo field in type.GetFields(flags))
        {
            field.SetValue(comp, field.GetValue(other));
        }
        return comp as T;
    }

    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}
