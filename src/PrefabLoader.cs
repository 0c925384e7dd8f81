/*
 * Returns a new empty list whatever the path or type.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PrefabLoader
{
    public static List<T> LoadAllPrefabsOfType<T>(string path) where T : MonoBehaviour
    {
        return new List<T>();
    }
}
