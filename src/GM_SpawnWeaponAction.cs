/*
 * Singleton dispatcher that passes each spawned gun to the spawnGunAction subscribers. It has no
 * active-in-hierarchy check, so it fires even while its object is inactive.
 */
using System;
using UnityEngine;

public class GM_SpawnWeaponAction : MonoBehaviour
{
    public static GM_SpawnWeaponAction instance;
    public Action<GameObject> spawnGunAction;

    public void SpawnGun(GameObject spawnedGun)
    {
        spawnGunAction?.Invoke(spawnedGun);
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
