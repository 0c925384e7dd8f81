/*
 * Serializable pairing of an attachment slot with its mount transforms; TABGWeapon.Attatch puts
 * the attachment itself on attachParents[0] and new copies on the rest.
 */
using UnityEngine;

[System.Serializable]
public class WeaponAttatchmentData
{
    public TABGWeapon.AttatchSlot slot;
    public Transform[] attachParents;

    public WeaponAttatchmentData(TABGWeapon.AttatchSlot slot, Transform[] attachParents)
    {
        this.slot = slot;
        this.attachParents = attachParents;
    }
}
