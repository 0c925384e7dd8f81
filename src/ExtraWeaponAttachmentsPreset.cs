/*
 * Serializable pairing of a weapon prefab with the attachment prefabs that are added to spawned
 * copies of that weapon.
 */
using System;
using UnityEngine;

[Serializable]
public class ExtraWeaponAttachmentsPreset
{
    public GameObject weapon;
    public GameObject[] attachments;
}
