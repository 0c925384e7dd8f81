/*
 * Gives the local player ammo when a weapon spawns in their hands. Start subscribes Spawn to
 * GM_SpawnWeaponAction's gun event. For each preset whose weapon prefab has a Gun with an ammo
 * type, Spawn instantiates that ammo pickup, sets its quantity from the preset and puts it into
 * the local player's inventory.
 */
using System;
using UnityEngine;

public class GM_GiveAmmoForWeapon : MonoBehaviour
{
    public WeaponAmmoPreset[] ammoPresets;

    private void Start()
    {
        GM_SpawnWeaponAction.instance.spawnGunAction += new Action<GameObject>(Spawn);
    }

    public void Spawn(GameObject ob)
    {
        for (int i = 0; i < ammoPresets.Length; i++)
        {
            Gun component = ammoPresets[i].weapon.GetComponent<Gun>();
            if (component)
            {
                HoldableObject component2 = ob.GetComponent<HoldableObject>();
                // Grants only when the spawned object's holder is the local player; for example, a
                // preset ammo of 60 yields one pickup of quantity 60.
                if (component2 && component2.holder.GetComponent<Player>() == Player.localPlayer && component.m_ammoType)
                {
                    GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(component.m_ammoType);
                    gameObject.GetComponent<Pickup>().m_quanitity = ammoPresets[i].ammo;
                    Player.localPlayer.m_interactionHandler.PickUp(gameObject.GetComponent<Pickup>(), true, Pickup.EquipSlots.None, -1);
                }
            }
        }
    }
}
