/*
 * Gives the local player a fixed list of items each time the local player spawns. It instantiates
 * each loot Pickup, sets its quantity and picks it up.
 */
using System;
using UnityEngine;

public class GM_PlayerSpawnWithItems : MonoBehaviour
{
    public Loot[] items;

    private void OnEnable()
    {
        // Subscribes only if the spawn dispatcher already exists when this component is enabled.
        if ((bool)GM_SpawnPlayerAction.instance)
            GM_SpawnPlayerAction.instance.spawnLocalPlayerAction += new Action<GameObject>(GiveItems);
    }

    private void OnDisable()
    {
        if ((bool)GM_SpawnPlayerAction.instance)
            GM_SpawnPlayerAction.instance.spawnLocalPlayerAction -= new Action<GameObject>(GiveItems);
    }

    private void GiveItems(GameObject target)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Items go to Player.localPlayer rather than to the spawned object passed in.
            Pickup pickup = Instantiate(items[i].loot.GetComponent<Pickup>());
            pickup.m_quanitity = items[i].quanitity;
            Player.localPlayer.m_interactionHandler.PickUp(pickup, true, Pickup.EquipSlots.None, -1);
        }
    }
}
