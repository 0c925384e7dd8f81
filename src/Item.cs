/*
 * A serializable inventory record holding an item index, a quantity, and the equip and attach
 * slots it fills, which both start empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Item
{
    public int m_index;
    public int m_quanitity;
    public List<Pickup.EquipSlots> equipedSlots;
    public List<Pickup.AttatchSlot> attatchSlots;

    public Item(int index)
    {
        m_index = index;
        equipedSlots = new List<Pickup.EquipSlots>();
        attatchSlots = new List<Pickup.AttatchSlot>();
    }
}
