/*
 * Serializable pairing of a weapon prefab with the ammo amount, 60 by default, that
 * GM_GiveAmmoForWeapon grants.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponAmmoPreset
{
    public GameObject weapon;

    public int ammo = 60;
}
