/*
 * Inspector-edited asset that lists arena scene names, loaded once through Resources and cached in
 * a static field.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu()]
public class BrawlSceneDatabase : SerializedScriptableObject
{
    [SerializeField]
    private List<string> m_Scenes = null;

    private static BrawlSceneDatabase instance = null;
    public static BrawlSceneDatabase Instance
    {
        get
        {
            if (!instance)
            {
                // Loads the asset named BrawlSceneDatabase from a Resources folder. A miss leaves
                // instance unset, so the load runs again on the next call.
                instance = (BrawlSceneDatabase)Resources.Load("BrawlSceneDatabase");
            }

            return instance;
        }
    }

    public int ItemCount
    {
        get
        {
            return m_Scenes.Count;
        }
    }

    public string GetSceneFromIndex(int index)
    {
        // Only an index at or past the end falls back to the first scene.
        if (index >= m_Scenes.Count)
        {
            return m_Scenes[0];
        }
        return m_Scenes[index];
    }

    public byte GetRandomScene()
    {
        // The upper bound is exclusive, so the result runs from 0 to Count − 1. The byte cast
        // wraps counts above 256.
        return (byte)Random.Range(0, m_Scenes.Count);
    }

    public void SetScenes(List<string> scenes)
    {
        m_Scenes = scenes;
    }
}
