/*
 * Switches terrain streamers between skydiving and grounded settings. Awake records the
 * parallel-load and wait-frame values of each tweaked streamer. DoTweakSkydivingStreams disables
 * and unloads one group, drops the minimum loading range for a second, and speeds up loading for a
 * third. DoTweakGroundedStreams reverses all three.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkydivingStreamTweaker : MonoBehaviour
{
    [SerializeField]
    private List<Streamer> m_streamersToDisableWhenSkydiving = new List<Streamer>();
    [SerializeField]
    private List<Streamer> m_streamersToRemoveMinLoadingRangeWhenSkydiving = new List<Streamer>();
    [SerializeField]
    private List<Streamer> m_streamersToTweakWhenSkydiving = new List<Streamer>();

    private int[] m_cachedMaxParallelLoading;
    private int[] m_cachedWaitFrames;

    void Awake()
    {
        // The caches are indexed by list position, so the tweak list must keep its order and
        // length after Awake or the restore reads the wrong slot.
        m_cachedMaxParallelLoading = new int[m_streamersToTweakWhenSkydiving.Count];
        m_cachedWaitFrames = new int[m_streamersToTweakWhenSkydiving.Count];
        for (int i = 0; i < m_cachedMaxParallelLoading.Length; ++i)
        {
            m_cachedMaxParallelLoading[i] = m_streamersToTweakWhenSkydiving[i].maxParallelSceneLoading;
            m_cachedWaitFrames[i] = m_streamersToTweakWhenSkydiving[i].sceneLoadWaitFrames;
        }
    }

    public void DoTweakSkydivingStreams()
    {
        foreach (Streamer s in m_streamersToDisableWhenSkydiving)
        {
            s.enabled = false;
            s.UnloadAllScenes();
        }
        foreach (Streamer s in m_streamersToRemoveMinLoadingRangeWhenSkydiving)
        {
            s.useLoadingRangeMin = false;
        }
        foreach (Streamer s in m_streamersToTweakWhenSkydiving)
        {
            // While falling, up to 8 scenes load at once with one frame between loads.
            s.maxParallelSceneLoading = 8;
            s.sceneLoadWaitFrames = 1;
        }
    }

    public void DoTweakGroundedStreams()
    {
        foreach (Streamer s in m_streamersToDisableWhenSkydiving)
        {
            // Only re-enables the streamer; the scenes unloaded for skydiving are not reloaded
            // here.
            s.enabled = true;
        }
        foreach (Streamer s in m_streamersToRemoveMinLoadingRangeWhenSkydiving)
        {
            s.useLoadingRangeMin = true;
        }
        int index = 0;
        foreach (Streamer s in m_streamersToTweakWhenSkydiving)
        {
            s.maxParallelSceneLoading = m_cachedMaxParallelLoading[index];
            s.sceneLoadWaitFrames = m_cachedWaitFrames[index];
            ++index;
        }
    }
}
