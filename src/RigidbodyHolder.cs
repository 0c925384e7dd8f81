/*
 * Keeps live lists of a character's rigidbodies and their drag handlers: its own child bodies plus
 * the bodies of any held weapons. Awake collects the child colliders and rigidbodies. It sets
 * aside every rigidbody without a Pickup as the fixed base list, pairs each with its DragHandler
 * and builds the combined lists once. Update rebuilds the combined lists every frame while either
 * weapon has a rigidbody. It rebuilds once more on the first frame after both are gone, so readers
 * of AllRigs and DragHandlers see weapon bodies come and go.
 */
using System.Collections.Generic;
using UnityEngine;

public class RigidbodyHolder : MonoBehaviour
{
    WeaponHandler weapons;
    public Rigidbody[] bodyRigs;
    public Collider[] colliders;
    /// <summary>
    /// AllRigs and DragHandlers are parallel, so entry i of one belongs to entry i of the other. A
    /// missing DragHandler is stored as null rather than skipped. Both lists are cleared and
    /// refilled rather than replaced, so outside references to them stay current.
    /// </summary>
    List<Rigidbody> m_allRigs = new List<Rigidbody>();
    public List<Rigidbody> AllRigs { get { return m_allRigs; } }
    List<DragHandler> m_allDragHandlers = new List<DragHandler>();
    public List<DragHandler> DragHandlers { get { return m_allDragHandlers; } }
    List<Rigidbody> m_initialRigList;
    List<DragHandler> m_initialDragHandlerList = new List<DragHandler>();
    /// <summary>
    /// Becomes true once a weapon rigidbody has been added, which lets Update rebuild exactly once
    /// after both weapons lose their rigs.
    /// </summary>
    bool m_lastFrameWeaponState;

    void Awake()
    {
        colliders = GetComponentsInChildren<Collider>();
        List<Rigidbody> RigsList = new List<Rigidbody>();
        GetComponentsInChildren(RigsList);
        bodyRigs = RigsList.ToArray();
        m_initialRigList = new List<Rigidbody>(RigsList.FindAll(p => p.GetComponent<Pickup>() == null)); // Exclude the pickups from being added here
        for (int i = 0; i < m_initialRigList.Count; i++) m_initialDragHandlerList.Add(m_initialRigList[i].GetComponent<DragHandler>());
        weapons = GetComponent<WeaponHandler>();
        FetchAllRigs();
    }

    void Start()
    {
    }

    public void Update()
    {
        if (!weapons) return;
        if ((!weapons.leftWeapon || !weapons.leftWeapon.rig) && (!weapons.rightWeapon || !weapons.rightWeapon.rig))
        {
            if (m_lastFrameWeaponState)
            {
                FetchAllRigs();
                m_lastFrameWeaponState = false;
            }
            return;
        }
        FetchAllRigs();

    }

    public void FetchAllRigs()
    {
        m_allRigs.Clear();
        m_allDragHandlers.Clear();
        if (m_initialRigList != null)
        {
            for (int i = 0; i < m_initialRigList.Count; i++)
            {
                m_allRigs.Add(m_initialRigList[i]);
                m_allDragHandlers.Add(m_initialDragHandlerList[i]);
            }
        }

        if (weapons)
        {
            if (weapons.leftWeapon && weapons.leftWeapon.rig)
            {
                m_allRigs.Add(weapons.leftWeapon.rig);
                m_allDragHandlers.Add(weapons.leftWeapon.rig.GetComponent<DragHandler>());
                if (!m_lastFrameWeaponState) m_lastFrameWeaponState = true;
            }
            if (weapons.rightWeapon && weapons.rightWeapon.rig)
            {
                m_allRigs.Add(weapons.rightWeapon.rig);
                m_allDragHandlers.Add(weapons.rightWeapon.rig.GetComponent<DragHandler>());
                if (!m_lastFrameWeaponState) m_lastFrameWeaponState = true;
            }
        }

    }
}
