/*
 * Dispatches spawn notifications. SpawnPlayer raises spawnPlayerAction for any spawned player, and
 * SpawnLocalPlayer raises spawnLocalPlayerAction for the local one. While this object is inactive
 * in the hierarchy, both calls return without notifying anyone.
 */
using System;
using UnityEngine;

public class GM_SpawnPlayerAction : MonoBehaviour
{
    public static GM_SpawnPlayerAction instance;

    public Action<GameObject> spawnPlayerAction;
    public Action<GameObject> spawnLocalPlayerAction;

    public void SpawnPlayer(GameObject spawnedPlayer)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        spawnPlayerAction?.Invoke(spawnedPlayer);
    }
    public void SpawnLocalPlayer(GameObject spawnedLocalPlayer)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        spawnLocalPlayerAction?.Invoke(spawnedLocalPlayer);
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
