/*
 * Finds a component on this object first, then its children, then its parents, and returns null if
 * none match.
 */
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static T GetComponentInHierarchy<T>(this MonoBehaviour component) where T : Component
    {
        T found = component.GetComponent<T>();
        if (found != null)
        {
            return found;
        }
        found = component.GetComponentInChildren<T>();
        if (found != null)
        {
            return found;
        }
        found = component.GetComponentInParent<T>();
        return found;
    }
}
