/*
 * Recursive name searches through a transform's descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Depth-first: direct children are checked with Find before descending into each child in
    /// order. Returns null when nothing matches.
    /// </summary>
    public static Transform FindChildRecursive(this Transform aParent, string aName)
    {
        Transform result = aParent.Find(aName);
        if (result != null)
        {
            return result;
        }
        foreach (Transform child in aParent)
        {
            result = FindChildRecursive(child, aName);
            if (result != null)
            {
                return result;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns at most one direct-child match, plus the first match found below each direct child.
    /// It is not every descendant with that name.
    /// </summary>
    public static Transform[] FindChildrenRecursive(this Transform aParent, string aName)
    {
        List<Transform> results = new List<Transform>();
        Transform found = aParent.Find(aName);
        if (found != null)
        {
            results.Add(found);
        }
        foreach (Transform child in aParent)
        {
            found = FindChildRecursive(child, aName);
            if (found != null)
            {
                results.Add(found);
            }
        }
        return results.ToArray();
    }
}
