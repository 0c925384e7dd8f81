/*
 * Keeps per-weapon holster poses and attachment mount points. SetHolsterPoint records the weapon's
 * current pose relative to the player's torso or hip into one of three slots. Holster later
 * reparents the weapon to that body part and restores the recorded local pose, and
 * LoadHolsterPoint replays that and then detaches the weapon again. Attatch mounts a
 * WeaponAttatchment on every parent listed for its slot and toggles the scope-dependent objects,
 * while GetAllAvailableSlots reports the distinct Pickup slot kinds the weapon offers. Setup
 * stores the equip slot, dual-wield flag and player in protected fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class TABGWeapon : MonoBehaviour
{
    public enum AttatchSlot
    {
        RedDotScope,
        TwoXScope,
        FourXScope,
        EightXScope,
        BarrelAttatchment,
        LaserSight
    }

    /// <summary>
    /// Each entry pairs an attachment slot with the transforms that receive it; several entries may
    /// share a slot, and Attatch handles every match.
    /// </summary>
    public WeaponAttatchmentData[] attatchments = new WeaponAttatchmentData[0];
    public GameObject[] m_removeIfHasScope = new GameObject[0];
    public GameObject[] m_activateIfHasScope = new GameObject[0];

    protected bool isDualWeilding;

    [Header("--HOLSTER POINTS--")]
    public GunHolsterPoint slot;
    [Space(20)]
    public GunHolsterParent parent;
    [Space(40)]
    public Vector3[] holsterLocalPos = new Vector3[3];
    public Quaternion[] holsterLocalRot = new Quaternion[3];
    public GunHolsterParent[] holsterSlot = new GunHolsterParent[3];

    protected Pickup.EquipSlots weaponSlot;
    protected Player player;

    public enum GunHolsterParent
    {
        Torso,
        Hip
    }

    public enum GunHolsterPoint
    {
        Slot01,
        Slot02,
        Slot03
    }

    public void SetHolsterPoint()
    {
        // A size mismatch in any one array replaces all three, so every previously stored pose is
        // lost, not just the mismatched one.
        if (holsterLocalPos.Length != 3 || holsterLocalRot.Length != 3 || holsterSlot.Length != 3)
        {
            holsterLocalPos = new Vector3[3];
            holsterLocalRot = new Quaternion[3];
            holsterSlot = new GunHolsterParent[3];
        }
        Quaternion localRotation;
        Vector3 localPosition;
        Transform parentPosition = null;
        // Uses the first Player found in the scene, not the player passed to Setup.
        Player player = GameObject.FindObjectOfType<Player>();
        switch (parent)
        {
            case GunHolsterParent.Torso:
                parentPosition = player.Torso.transform;
                break;
            case GunHolsterParent.Hip:
                parentPosition = player.Hip.transform;
                break;
            default:
                break;
        }
        //Setting parent and getting a localPosition and localRotation with respect to that parent
        transform.parent = parentPosition;
        // Assigning the parent keeps the world pose, so these local values are the weapon's
        // current offset from the torso or hip.
        localPosition = transform.localPosition;
        localRotation = transform.localRotation;
        //Separate it from its parent
        transform.parent = null;

        // Maps the enum to an array index, e.g. Slot02 gives 1; the parent is stored too so
        // Holster can later reparent to the same body part.
        int slotNumber = 0;
        switch (slot)
        {
            case GunHolsterPoint.Slot01:
                slotNumber = 0;
                break;
            case GunHolsterPoint.Slot02:
                slotNumber = 1;
                break;
            case GunHolsterPoint.Slot03:
                slotNumber = 2;
                break;
            default:
                break;
        }

        holsterLocalPos[slotNumber] = localPosition;
        holsterLocalRot[slotNumber] = localRotation;
        holsterSlot[slotNumber] = parent;
    }

    public void LoadHolsterPoint()
    {
        // Holster places the weapon at the stored local pose under the body part; unparenting
        // afterwards keeps that world pose but frees it from the body.
        Player player = GameObject.FindObjectOfType<Player>();
        Holster(player, slot);
        transform.parent = null;
        return;
    }

    public void Setup(Pickup.EquipSlots slot, bool dualWield, Player player)
    {
        weaponSlot = slot;
        isDualWeilding = dualWield;
        this.player = player;
    }

    /// <summary>
    /// Takes the parent from holsterSlot rather than the parent field, so it follows whatever
    /// SetHolsterPoint stored for that slot; a slot never recorded holds default array values.
    /// </summary>
    public void Holster(Player player, GunHolsterPoint slot01)
    {
        if (holsterLocalPos.Length != 3 || holsterLocalRot.Length != 3 || holsterSlot.Length != 3)
        {
            holsterLocalPos = new Vector3[3];
            holsterLocalRot = new Quaternion[3];
            holsterSlot = new GunHolsterParent[3];
        }

        int slot = 0;
        switch (slot01)
        {
            case GunHolsterPoint.Slot01:
                slot = 0;
                break;
            case GunHolsterPoint.Slot02:
                slot = 1;
                break;
            case GunHolsterPoint.Slot03:
                slot = 2;
                break;
            default:
                break;
        }


        Vector3 centerOfMass = Vector3.zero;
        switch (holsterSlot[slot])
        {
            case GunHolsterParent.Torso:
                {
                    // The center of mass is read before reparenting and written back after, so
                    // making the weapon a child of the body part leaves the rigidbody's
                    // centerOfMass at its prior value.
                    Rigidbody rigidbody_torso = player.Torso.GetComponent<Rigidbody>();
                    centerOfMass = rigidbody_torso.centerOfMass;
                    transform.parent = player.Torso.transform;
                    rigidbody_torso.centerOfMass = centerOfMass;
                    break;
                }
            case GunHolsterParent.Hip:
                {
                    Rigidbody rigidbody_hip = player.Hip.GetComponent<Rigidbody>();
                    centerOfMass = rigidbody_hip.centerOfMass;
                    transform.parent = player.Hip.transform;
                    rigidbody_hip.centerOfMass = centerOfMass;
                    break;
                }
            default:
                break;
        }

        // Applied after reparenting so the stored offsets are taken relative to the chosen body
        // part.
        transform.localPosition = holsterLocalPos[slot];
        transform.localRotation = holsterLocalRot[slot];
    }

    public void Attatch(WeaponAttatchment weaponAttatchment, bool active = false)
    {
        // Every entry whose slot matches is processed, so one attachment type can be mounted at
        // several places on a weapon.
        for (int i = 0; i < attatchments.Length; i++)
        {
            if (attatchments[i].slot == weaponAttatchment.m_attatchSlot)
            {
                var item = weaponAttatchment.GetComponent<Pickup>();
                // The passed attachment goes on the first parent; each further parent gets a new
                // instance of the same loot prefab, found by the pickup's item index. For example,
                // three parents yield the original plus two copies.
                weaponAttatchment.Attatch(attatchments[i].attachParents[0], active);

                if (attatchments[i].attachParents.Length > 1)
                {
                    for (int j = 1; j < attatchments[i].attachParents.Length; j++)
                    {
                        var gameObj = Object.Instantiate(LootDatabase.Instance.GetDataEntry(item.m_itemIndex).prefab);
                        var attatchment = gameObj.GetComponent<WeaponAttatchment>();
                        attatchment.Attatch(attatchments[i].attachParents[j], active);
                    }
                }

                // Only scope slots reach this branch; barrel and laser attachments leave the
                // scope-dependent objects untouched.
                if (weaponAttatchment.m_attatchSlot != AttatchSlot.BarrelAttatchment && weaponAttatchment.m_attatchSlot != AttatchSlot.LaserSight)
                {
                    for (int j = 0; j < m_removeIfHasScope.Length; j++)
                    {
                        // The Unity null check skips unassigned or destroyed entries.
                        if (m_removeIfHasScope[j])
                            m_removeIfHasScope[j].SetActive(false);
                    }

                    for (int j = 0; j < m_activateIfHasScope.Length; j++)
                    {
                        if (m_activateIfHasScope[j])
                            m_activateIfHasScope[j].SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collapses the four scope magnifications into the single Scope pickup slot; any value outside
    /// the enum yields None.
    /// </summary>
    public static Pickup.AttatchSlot GetAttatchmentSlot(AttatchSlot attatchSlot)
    {
        switch (attatchSlot)
        {
            case AttatchSlot.RedDotScope:
                return Pickup.AttatchSlot.Scope;
            case AttatchSlot.TwoXScope:
                return Pickup.AttatchSlot.Scope;
            case AttatchSlot.FourXScope:
                return Pickup.AttatchSlot.Scope;
            case AttatchSlot.EightXScope:
                return Pickup.AttatchSlot.Scope;
            case AttatchSlot.BarrelAttatchment:
                return Pickup.AttatchSlot.Barrel;
            case AttatchSlot.LaserSight:
                return Pickup.AttatchSlot.SideBarrel;
        }

        return Pickup.AttatchSlot.None;
    }

    /// <summary>
    /// Returns distinct slots in order of first appearance: entries RedDotScope, TwoXScope and
    /// BarrelAttatchment give Scope, Barrel.
    /// </summary>
    public Pickup.AttatchSlot[] GetAllAvailableSlots()
    {
        var slots = new List<Pickup.AttatchSlot>();
        for (int i = 0; i < attatchments.Length; i++)
        {
            var slot = GetAttatchmentSlot(attatchments[i].slot);

            if (!slots.Contains(slot))
                slots.Add(slot);
        }

        return slots.ToArray();
    }
}
