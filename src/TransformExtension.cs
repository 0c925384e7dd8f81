/*
 * Transform helpers: a depth-first search for a child by name, removal of all children, and a
 * get-or-add for components.
 */
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Each child is checked and then searched before its next sibling, so a match deep under the
    /// first child wins over a later direct child with the same name; returns null when nothing
    /// matches.
    /// </summary>
    public static Transform FindChildRecursively(this Transform aParent, string name)
    {
        foreach (Transform child in aParent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChildRecursively(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Object.Destroy is deferred to the end of the frame, so the children are still present for
    /// the rest of this frame after the call.
    /// </summary>
    public static Transform Clear(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            Object.Destroy(child.gameObject);
        }
        return transform;
    }

    public static T GetOrAddComponent<T>(this Component child) where T : Component
    {
        T component = child.GetComponent<T>();
        if (component == null)
        {
            component = child.gameObject.AddComponent<T>();
        }
        return component;
    }
}
