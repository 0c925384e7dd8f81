/*
 * Adds preset attachments to weapons as they spawn. OnEnable subscribes Spawn to
 * GM_SpawnWeaponAction's gun event and OnDisable removes it, so that singleton must exist whenever
 * this component is enabled or disabled. Spawn matches the spawned object to each preset by the
 * itemName of their Pickup components. It then instantiates and attaches every listed attachment,
 * and passes the weapon again to its holder's WeaponHandler.
 */
using System;
using UnityEngine;

public class GM_ExtraWeaponAttachment : MonoBehaviour
{
    public ExtraWeaponAttachmentsPreset[] weaponAttachPresets;

    private void OnEnable()
    {
        GM_SpawnWeaponAction.instance.spawnGunAction += new Action<GameObject>(Spawn);
    }

    private void OnDisable()
    {
        // Removing a freshly created delegate works because delegates to the same method on the
        // same object compare equal.
        GM_SpawnWeaponAction.instance.spawnGunAction -= new Action<GameObject>(Spawn);
    }

    public void Spawn(GameObject ob)
    {
        if (!ob)
        {
            return;
        }

        for (int i = 0; i < weaponAttachPresets.Length; i++)
        {
            Pickup component = ob.GetComponent<Pickup>();
            // The preset is skipped entirely when either the spawned object or the preset's weapon
            // prefab has no Pickup.
            Pickup component2 = weaponAttachPresets[i].weapon.GetComponent<Pickup>();
            if (component && component2)
            {
                if (component2.itemName == component.itemName)
                {
                    for (int j = 0; j < weaponAttachPresets[i].attachments.Length; j++)
                    {
                        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(weaponAttachPresets[i].attachments[j]);
                        ob.GetComponent<Gun>().Attatch(gameObject.GetComponent<WeaponAttatchment>(), true);
                        // Called once per attachment, right after each Attatch, rather than once
                        // at the end.
                        ob.GetComponent<Gun>().LookForAttachments();
                    }
                }
                HoldableObject component3 = ob.GetComponent<HoldableObject>();
                if (component3 && component3.holder)
                {
                    WeaponHandler component4 = component3.holder.GetComponent<WeaponHandler>();
                    if (component4)
                    {
                        component4.SetWeapon(ob.GetComponent<Weapon>(), true);
                    }
                }
            }
        }
    }
}
