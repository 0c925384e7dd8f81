/*
 * Tracks one player's items as per-type unit lists and moves those units between loose storage,
 * equipment slots, weapon attachments and the throw slot. Initialize sizes the items array to the
 * loot database, and each Item keeps two parallel lists, equipedSlots and attatchSlots, with one
 * entry per unit. A unit marked None/None is loose, a slot with no attach slot is the equipment in
 * that slot, and a slot with an attach slot is an attachment on that slot's weapon. Most methods
 * find or relabel units by scanning these lists. Per-slot ammo, fire mode and pickup objects are
 * kept in separate fields, and weapon swaps exchange them together with the slot labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Landfall.Network;
using UnityEngine.Events;


[System.Serializable]
public class Inventory
{
	/// <summary>
	/// Shared by every Inventory and fetched from LootDatabase.Instance by the first Initialize
	/// call that finds it unset.
	/// </summary>
	public static LootDatabase database;

	/// <summary>
	/// One Item per loot database index, so an item type's index is also its position in this
	/// array. Initialize creates it; before that, every lookup here throws.
	/// </summary>
	public Item[] items;

	public WeaponHandler weaponHandler;

	public Player player;

	/// <summary>
	/// Ammo, fire mode and pickup object for each of the three weapon slots. ChangeEquipSlot
	/// exchanges them whenever two weapon slots swap contents.
	/// </summary>
	public int weapon01Ammo;

	public int weapon02Ammo;

	public int weapon03Ammo;

	public GameObject weapon01;

	public GameObject weapon02;

	public GameObject weapon03;

	public int weapon01FireMode;

	public int weapon02FireMode;

	public int weapon03FireMode;

	public Pickup.EquipSlots throwableWeapon;

	public bool dualWielding;

	/// <summary>
	/// Database indices whose prefab carries a Grenade component. Filled once in Initialize.
	/// </summary>
	private List<int> m_allGrenades;

	/// <summary>
	/// Must run before any other member, because items and m_allGrenades start out null. It creates
	/// one empty Item per database entry and records which entries are grenades by checking their
	/// prefabs.
	/// </summary>
	public void Initialize(Player player)
	{
		this.weaponHandler = player.GetComponent<WeaponHandler>();
		this.player = player;
		if (!Inventory.database)
		{
			Inventory.database = LootDatabase.Instance;
		}
		this.m_allGrenades = new List<int>();
		this.items = new Item[Inventory.database.ItemCount];
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = new Item(i);
			if (Inventory.database.GetDataEntry(i).prefab.GetComponent<Grenade>())
			{
				this.m_allGrenades.Add(i);
			}
		}
	}

	public Pickup GetPickupFromIndex(int index)
	{
		return Inventory.database.GetDataEntry(index).pickup;
	}

	public void SetWeaponAmmo(Pickup.EquipSlots weapon, int ammo)
	{
		switch (weapon)
		{
		case Pickup.EquipSlots.WeaponSlot01:
			this.weapon01Ammo = ammo;
			return;
		case Pickup.EquipSlots.WeaponSlot02:
			this.weapon02Ammo = ammo;
			return;
		case Pickup.EquipSlots.WeaponSlot03:
			this.weapon03Ammo = ammo;
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Returns the grenade indices that have at least one unit, counting equipped ones as well as
	/// loose ones, in database order.
	/// </summary>
	public int[] GetAllGrenadeTypesInInventory()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < this.m_allGrenades.Count; i++)
		{
			if (this.items[this.m_allGrenades[i]].m_quanitity > 0)
			{
				list.Add(this.m_allGrenades[i]);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Drops one unit from each occupied weapon, armor and head slot, and every unit held in the
	/// throw slot. It then drops each entry that ItemCount(false) reports, passing that entry's
	/// full m_quanitity.
	/// </summary>
	public void DropAllItems()
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot01);
		if (equipmentInSlot)
		{
			this.player.m_interactionHandler.Drop(equipmentInSlot.m_itemIndex, 1, true, Pickup.EquipSlots.WeaponSlot01, false, false);
		}
		Pickup equipmentInSlot2 = this.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot02);
		if (equipmentInSlot2)
		{
			this.player.m_interactionHandler.Drop(equipmentInSlot2.m_itemIndex, 1, true, Pickup.EquipSlots.WeaponSlot02, false, false);
		}
		Pickup equipmentInSlot3 = this.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot03);
		if (equipmentInSlot3)
		{
			this.player.m_interactionHandler.Drop(equipmentInSlot3.m_itemIndex, 1, true, Pickup.EquipSlots.WeaponSlot03, false, false);
		}
		Pickup equipmentInSlot4 = this.GetEquipmentInSlot(Pickup.EquipSlots.ArmorSlot);
		if (equipmentInSlot4)
		{
			this.player.m_interactionHandler.Drop(equipmentInSlot4.m_itemIndex, 1, true, Pickup.EquipSlots.ArmorSlot, false, false);
		}
		Pickup equipmentInSlot5 = this.GetEquipmentInSlot(Pickup.EquipSlots.HeadSlot);
		if (equipmentInSlot5)
		{
			this.player.m_interactionHandler.Drop(equipmentInSlot5.m_itemIndex, 1, true, Pickup.EquipSlots.HeadSlot, false, false);
		}
		Pickup equipmentInSlot6 = this.GetEquipmentInSlot(Pickup.EquipSlots.ThrowableSlot);
		if (equipmentInSlot6)
		{
			this.player.m_interactionHandler.Drop(equipmentInSlot6.m_itemIndex, this.GetCountInThrowSlot(equipmentInSlot6.m_itemIndex), true, Pickup.EquipSlots.ThrowableSlot, false, false);
		}
		Item[] array = this.ItemCount(false);
		for (int i = 0; i < array.Length; i++)
		{
			this.player.m_interactionHandler.Drop(array[i].m_index, array[i].m_quanitity, true, Pickup.EquipSlots.None, false, false);
		}
	}

	public Pickup GetFirstGrenade()
	{
		int num;
		return this.GetFirstGrenade(out num);
	}

	/// <summary>
	/// Scans loose entries in database order and returns the first one whose pickup has a Grenade
	/// component. The out value is that type's total m_quanitity, which includes equipped units; it
	/// is 0 when no grenade is found.
	/// </summary>
	public Pickup GetFirstGrenade(out int quanitity)
	{
		Item[] array = this.ItemCount(false);
		for (int i = 0; i < array.Length; i++)
		{
			if (this.GetPickupFromIndex(array[i].m_index).gameObject.GetComponent<Grenade>())
			{
				quanitity = array[i].m_quanitity;
				return this.GetPickupFromIndex(array[i].m_index);
			}
		}
		quanitity = 0;
		return null;
	}

	/// <summary>
	/// When the drag starts in a blessing slot and the target is occupied, the two blessings are
	/// swapped. When the target is empty, the unit labelled with the source slot is relabelled.
	/// From any other source, the unit in draggedFromSlot is freed first, and then the first unit
	/// of this type still labelled None is moved into blessingSlot.
	/// </summary>
	public void PutBlessingInBlessingSlot(int blessing, Pickup.EquipSlots blessingSlot, Pickup.EquipSlots draggedFromSlot)
	{
		Pickup.EquipSlots equipSlots = Pickup.EquipSlots.None;
		if (draggedFromSlot == Pickup.EquipSlots.BlessingSlot01 || draggedFromSlot == Pickup.EquipSlots.BlessingSlot02 || draggedFromSlot == Pickup.EquipSlots.BlessingSlot03)
		{
			Debug.Log("Dragging already equipedd blessing: " + draggedFromSlot.ToString());
			if (this.GetEquipmentInSlot(blessingSlot) != null)
			{
				Debug.Log("Blessing is already existing inside slot, trying to swap!");
				this.SwapBlessings(blessingSlot, draggedFromSlot);
				return;
			}
			equipSlots = draggedFromSlot;
		}
		else
		{
			this.RemoveBlessing(draggedFromSlot);
		}
		for (int i = 0; i < this.items[blessing].equipedSlots.Count; i++)
		{
			if (this.items[blessing].equipedSlots[i] == equipSlots)
			{
				Debug.Log("Dragged Blessing from Ground or inventory, changing to: " + blessingSlot.ToString());
				this.items[blessing].equipedSlots[i] = blessingSlot;
				return;
			}
		}
	}

	/// <summary>
	/// Relabels every unit of the first blessing's type from blessingSlot to draggedFromSlot, and
	/// then every unit of the second type from draggedFromSlot to blessingSlot. Both slots must be
	/// occupied, or the index lookups throw.
	/// </summary>
	private void SwapBlessings(Pickup.EquipSlots blessingSlot, Pickup.EquipSlots draggedFromSlot)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(blessingSlot);
		Pickup equipmentInSlot2 = this.GetEquipmentInSlot(draggedFromSlot);
		for (int i = 0; i < this.items[equipmentInSlot.m_itemIndex].equipedSlots.Count; i++)
		{
			if (this.items[equipmentInSlot.m_itemIndex].equipedSlots[i] == blessingSlot)
			{
				this.items[equipmentInSlot.m_itemIndex].equipedSlots[i] = draggedFromSlot;
			}
		}
		for (int j = 0; j < this.items[equipmentInSlot2.m_itemIndex].equipedSlots.Count; j++)
		{
			if (this.items[equipmentInSlot2.m_itemIndex].equipedSlots[j] == draggedFromSlot)
			{
				this.items[equipmentInSlot2.m_itemIndex].equipedSlots[j] = blessingSlot;
			}
		}
		Debug.Log(string.Concat(new object[]
		{
			"Swapped blessings! Original: P1: ",
			equipmentInSlot.itemName,
			" : ",
			blessingSlot,
			" P2: ",
			equipmentInSlot2.itemName,
			" : ",
			draggedFromSlot,
			" NOW: P1: ",
			this.GetEquipmentInSlot(blessingSlot).itemName,
			" : P2 : ",
			this.GetEquipmentInSlot(draggedFromSlot).itemName
		}));
	}

	/// <summary>
	/// Returns false when the throw slot already holds a weapon. Any throwables occupying the slot
	/// are released to loose storage first. The weapon's attachments are detached before its unit
	/// is relabelled, because Detatch matches on the weapon's old slot.
	/// </summary>
	public bool PutWeaponInThrowslot(Pickup.EquipSlots weapon)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(Pickup.EquipSlots.ThrowableSlot);
		if (equipmentInSlot && equipmentInSlot.TABGWeapon)
		{
			return false;
		}
		if (equipmentInSlot)
		{
			int typeInThrowSlot = this.GetTypeInThrowSlot();
			this.RemoveObjectsInThrowSlot(typeInThrowSlot, this.GetCountInThrowSlot(typeInThrowSlot));
		}
		int itemIndex = this.GetEquipmentInSlot(weapon).m_itemIndex;
		for (int i = 0; i < this.items[itemIndex].equipedSlots.Count; i++)
		{
			if (this.items[itemIndex].equipedSlots[i] == weapon)
			{
				this.RemoveAllAttatchmentsFromSlot(weapon);
				this.items[itemIndex].equipedSlots[i] = Pickup.EquipSlots.ThrowableSlot;
				return true;
			}
		}
		Debug.LogError("Could not equip weapon in throw slot! -- Did not find weapon");
		return false;
	}

	/// <summary>
	/// Reads and detaches through Player.localPlayer's inventory rather than this instance.
	/// </summary>
	public void RemoveAllAttatchmentsFromSlot(Pickup.EquipSlots slot)
	{
		Pickup.AttatchSlot[] allAttatchedSlots = Player.localPlayer.m_inventory.GetAllAttatchedSlots(slot);
		for (int i = 0; i < allAttatchedSlots.Length; i++)
		{
			Player.localPlayer.m_inventory.Detatch(slot, allAttatchedSlots[i]);
		}
	}

	public void PutBlessingSlot(Pickup.EquipSlots weapon)
	{
		int itemIndex = this.GetEquipmentInSlot(weapon).m_itemIndex;
		for (int i = 0; i < this.items[itemIndex].equipedSlots.Count; i++)
		{
			if (this.items[itemIndex].equipedSlots[i] == weapon)
			{
				this.items[itemIndex].equipedSlots[i] = Pickup.EquipSlots.HeadSlot;
				return;
			}
		}
		Debug.LogError("Could not equip weapon in helmet slot! -- Did not find weapon");
	}

	/// <summary>
	/// Relabels the first unit of the item in the given slot to HeadSlot, and logs an error when no
	/// unit carries that slot label.
	/// </summary>
	public void PutWeaponInHelmetSlot(Pickup.EquipSlots weapon)
	{
		int itemIndex = this.GetEquipmentInSlot(weapon).m_itemIndex;
		for (int i = 0; i < this.items[itemIndex].equipedSlots.Count; i++)
		{
			if (this.items[itemIndex].equipedSlots[i] == weapon)
			{
				this.items[itemIndex].equipedSlots[i] = Pickup.EquipSlots.HeadSlot;
				return;
			}
		}
		Debug.LogError("Could not equip weapon in helmet slot! -- Did not find weapon");
	}

	/// <summary>
	/// Acts only when the throw slot holds a weapon or weapon attachment. Slot 3 is accepted only
	/// for pickups whose preferred slot is WeaponSlot03; otherwise the method returns without
	/// moving anything.
	/// </summary>
	public void PutThrowableInWeaponSlot(Pickup.EquipSlots slot)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(Pickup.EquipSlots.ThrowableSlot);
		if (equipmentInSlot.weaponType != Pickup.WeaponType.Weapon && equipmentInSlot.weaponType != Pickup.WeaponType.WeaponAttatchment)
		{
			return;
		}
		int itemIndex = equipmentInSlot.m_itemIndex;
		for (int i = 0; i < this.items[itemIndex].equipedSlots.Count; i++)
		{
			if (this.items[itemIndex].equipedSlots[i] == Pickup.EquipSlots.ThrowableSlot)
			{
				if (slot == Pickup.EquipSlots.WeaponSlot03 && this.GetPickupFromIndex(itemIndex).prefredSlot != Pickup.EquipSlots.WeaponSlot03)
				{
					return;
				}
				this.items[itemIndex].equipedSlots[i] = slot;
				return;
			}
		}
		Debug.LogError("Could not equip weapon in helmet slot! -- Did not find weapon");
	}

	/// <summary>
	/// Any slot other than the three weapon slots reads as 0. The same applies to
	/// GetWeaponFireMode.
	/// </summary>
	public int GetWeaponAmmo(Pickup.EquipSlots weapon)
	{
		int result = 0;
		switch (weapon)
		{
		case Pickup.EquipSlots.WeaponSlot01:
			result = this.weapon01Ammo;
			break;
		case Pickup.EquipSlots.WeaponSlot02:
			result = this.weapon02Ammo;
			break;
		case Pickup.EquipSlots.WeaponSlot03:
			result = this.weapon03Ammo;
			break;
		}
		return result;
	}

	public void SetWeaponFireMode(Pickup.EquipSlots weapon, int mode)
	{
		switch (weapon)
		{
		case Pickup.EquipSlots.WeaponSlot01:
			this.weapon01FireMode = mode;
			return;
		case Pickup.EquipSlots.WeaponSlot02:
			this.weapon02FireMode = mode;
			return;
		case Pickup.EquipSlots.WeaponSlot03:
			this.weapon03FireMode = mode;
			return;
		default:
			return;
		}
	}

	public int GetWeaponFireMode(Pickup.EquipSlots weapon)
	{
		int result = 0;
		switch (weapon)
		{
		case Pickup.EquipSlots.WeaponSlot01:
			result = this.weapon01FireMode;
			break;
		case Pickup.EquipSlots.WeaponSlot02:
			result = this.weapon02FireMode;
			break;
		case Pickup.EquipSlots.WeaponSlot03:
			result = this.weapon03FireMode;
			break;
		}
		return result;
	}

	/// <summary>
	/// Slots other than the three weapon slots are ignored, and GetEquipmentPickup returns null for
	/// them.
	/// </summary>
	public void SetEquipmentPickup(Pickup.EquipSlots slot, GameObject weapon)
	{
		if (slot == Pickup.EquipSlots.WeaponSlot01)
		{
			this.weapon01 = weapon;
			return;
		}
		if (slot == Pickup.EquipSlots.WeaponSlot02)
		{
			this.weapon02 = weapon;
			return;
		}
		if (slot == Pickup.EquipSlots.WeaponSlot03)
		{
			this.weapon03 = weapon;
		}
	}

	public GameObject GetEquipmentPickup(Pickup.EquipSlots slot)
	{
		GameObject result = null;
		switch (slot)
		{
		case Pickup.EquipSlots.WeaponSlot01:
			result = this.weapon01;
			break;
		case Pickup.EquipSlots.WeaponSlot02:
			result = this.weapon02;
			break;
		case Pickup.EquipSlots.WeaponSlot03:
			result = this.weapon03;
			break;
		}
		return result;
	}

	/// <summary>
	/// Appends one loose None/None entry to both lists for each unit added, which keeps the lists
	/// the same length as m_quanitity.
	/// </summary>
	public void AddItem(int index, int amount)
	{
		try
		{
			this.items[index].m_quanitity += amount;
		}
		catch
		{
			Debug.Log("NOT WORKING!!! INDEX: " + index);
		}
		for (int i = 0; i < amount; i++)
		{
			this.items[index].attatchSlots.Add(Pickup.AttatchSlot.None);
			this.items[index].equipedSlots.Add(Pickup.EquipSlots.None);
		}
	}

	/// <summary>
	/// With no slot given, units are taken from the end of the lists. Each step moves j back past
	/// up to three units that are attachments. For example, with 5 plain units and amount 2, it
	/// removes index 4 and then index 3 and returns 2. When an index goes out of range, the catch
	/// returns how many units were actually removed. With a slot given, it removes the equipped
	/// unit amount times.
	/// </summary>
	public int RemoveItem(int index, int amount, Pickup.EquipSlots equipSlot = Pickup.EquipSlots.None)
	{
		if (equipSlot == Pickup.EquipSlots.None)
		{
			int i = this.items[index].m_quanitity;
			for (int j = i - 1; i - this.items[index].m_quanitity < amount; j--)
			{
				try
				{
					if (this.items[index].attatchSlots[j] != Pickup.AttatchSlot.None)
					{
						j--;
					}
					if (this.items[index].attatchSlots[j] != Pickup.AttatchSlot.None)
					{
						j--;
					}
					if (this.items[index].attatchSlots[j] != Pickup.AttatchSlot.None)
					{
						j--;
					}
					this.items[index].attatchSlots.RemoveAt(j);
					this.items[index].equipedSlots.RemoveAt(j);
					this.items[index].m_quanitity--;
				}
				catch
				{
					Debug.LogWarning("Something went wrong removing items. You could be reloading two guns at the same time. If unsure why you get this, please contact your local Quill!" + Environment.NewLine + "Successfuly removed: " + (i - this.items[index].m_quanitity));
					return i - this.items[index].m_quanitity;
				}
			}
		}
		else
		{
			for (int k = 0; k < amount; k++)
			{
				this.RemoveEquipable(equipSlot);
			}
		}
		return amount;
	}

	/// <summary>
	/// Frees the first unit found in the slot back to loose storage. The unit stays counted in
	/// m_quanitity. Contrast RemoveEquipable, which deletes the unit outright.
	/// </summary>
	public void RemoveBlessing(Pickup.EquipSlots slot)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(slot);
		int num = 0;
		if (equipmentInSlot)
		{
			num = equipmentInSlot.m_itemIndex;
		}
		else
		{
			return;
		}
		for (int i = 0; i < this.items[num].equipedSlots.Count; i++)
		{
			if (this.items[num].equipedSlots[i] == slot)
			{
				this.items[num].equipedSlots[i] = Pickup.EquipSlots.None;
				this.items[num].attatchSlots[i] = Pickup.AttatchSlot.None;
				return;
			}
		}
	}

	/// <summary>
	/// Deletes the first unit of that slot's item that is labelled with the slot, and decrements
	/// the quantity. An empty slot is a no-op.
	/// </summary>
	public void RemoveEquipable(Pickup.EquipSlots slot)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(slot);
		int num = 0;
		if (equipmentInSlot)
		{
			num = equipmentInSlot.m_itemIndex;
		}
		else
		{
			return;
		}
		for (int i = 0; i < this.items[num].equipedSlots.Count; i++)
		{
			if (this.items[num].equipedSlots[i] == slot)
			{
				this.items[num].equipedSlots.RemoveAt(i);
				this.items[num].attatchSlots.RemoveAt(i);
				this.items[num].m_quanitity--;
				return;
			}
		}
	}

	/// <summary>
	/// Labels the first loose unit of the type with the slot. For armor and head slots, it also
	/// copies the gear's damageFactor into the matching body part's armorFactor.
	/// </summary>
	public void Equip(int index, Pickup.EquipSlots slot)
	{
		for (int i = 0; i < this.items[index].m_quanitity; i++)
		{
			if (this.items[index].equipedSlots[i] == Pickup.EquipSlots.None)
			{
				this.items[index].equipedSlots[i] = slot;
				if (slot == Pickup.EquipSlots.ArmorSlot)
				{
					this.player.bodyDamagable.armorFactor = this.GetPickupFromIndex(index).GetComponent<EquipableGear>().damageFactor;
					return;
				}
				if (slot == Pickup.EquipSlots.HeadSlot)
				{
					this.player.headDamagable.armorFactor = this.GetPickupFromIndex(index).GetComponent<EquipableGear>().damageFactor;
					return;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Exits silently if the slot holds no TABGWeapon, or if the weapon offers no attach point that
	/// matches the attachment's attatchSlot. An attachment already on that point is detached first,
	/// so each point holds at most one. Only a fromSlot of None attaches anything: the first unit
	/// of the type labelled None becomes the attachment.
	/// </summary>
	public void Attatch(int type, Pickup.EquipSlots equipSlot, Pickup.EquipSlots fromSlot = Pickup.EquipSlots.None)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(equipSlot);
		if (equipmentInSlot == null)
		{
			return;
		}
		Pickup pickupFromIndex = this.GetPickupFromIndex(type);
		TABGWeapon tabgweapon = equipmentInSlot.TABGWeapon;
		if (!tabgweapon)
		{
			return;
		}
		Pickup.AttatchSlot[] allAvailableSlots = tabgweapon.GetAllAvailableSlots();
		bool flag = false;
		for (int i = 0; i < allAvailableSlots.Length; i++)
		{
			if (allAvailableSlots[i] == pickupFromIndex.attatchSlot)
			{
				flag = true;
			}
		}
		if (!flag)
		{
			return;
		}
		foreach (Pickup.AttatchSlot attatchSlot in this.GetAllAttatchedSlots(equipSlot))
		{
			if (attatchSlot == pickupFromIndex.attatchSlot)
			{
				this.Detatch(equipSlot, pickupFromIndex.attatchSlot);
			}
		}
		if (fromSlot == Pickup.EquipSlots.None)
		{
			for (int j = 0; j < this.items[type].equipedSlots.Count; j++)
			{
				if (this.items[type].equipedSlots[j] == Pickup.EquipSlots.None)
				{
					this.items[type].attatchSlots[j] = pickupFromIndex.attatchSlot;
					this.items[type].equipedSlots[j] = equipSlot;
					this.weaponHandler.CurrentWeapon = this.weaponHandler.CurrentWeapon;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Clears the first unit, across all types, that matches both the slot and the attach point,
	/// and returns that unit's pickup. Returns null when no unit matches.
	/// </summary>
	public Pickup Detatch(Pickup.EquipSlots equipSlot, Pickup.AttatchSlot attatchSlot)
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			for (int j = 0; j < this.items[i].m_quanitity; j++)
			{
				if (this.items[i].equipedSlots[j] == equipSlot && this.items[i].attatchSlots[j] == attatchSlot)
				{
					this.items[i].equipedSlots[j] = Pickup.EquipSlots.None;
					this.items[i].attatchSlots[j] = Pickup.AttatchSlot.None;
					return this.GetPickupFromIndex(this.items[i].m_index);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the attach points in use on the slot's weapon, and through the out array the item
	/// index of each attachment at the same position.
	/// </summary>
	public Pickup.AttatchSlot[] GetAllAttatchedSlots(Pickup.EquipSlots slot, out int[] itemIndexies)
	{
		List<int> list = new List<int>();
		List<Pickup.AttatchSlot> list2 = new List<Pickup.AttatchSlot>();
		for (int i = 0; i < this.items.Length; i++)
		{
			for (int j = 0; j < this.items[i].m_quanitity; j++)
			{
				if (this.items[i].equipedSlots[j] == slot && this.items[i].attatchSlots[j] != Pickup.AttatchSlot.None)
				{
					list2.Add(this.items[i].attatchSlots[j]);
					list.Add(i);
				}
			}
		}
		itemIndexies = list.ToArray();
		return list2.ToArray();
	}

	public Pickup.AttatchSlot[] GetAllAttatchedSlots(Pickup.EquipSlots slot)
	{
		int[] array;
		return this.GetAllAttatchedSlots(slot, out array);
	}

	public Pickup GetAttatchmentInSlot(Pickup.EquipSlots equipSlot, Pickup.AttatchSlot slot)
	{
		int[] array;
		Pickup.AttatchSlot[] allAttatchedSlots = this.GetAllAttatchedSlots(equipSlot, out array);
		for (int i = 0; i < allAttatchedSlots.Length; i++)
		{
			if (slot == allAttatchedSlots[i])
			{
				return this.GetPickupFromIndex(array[i]);
			}
		}
		return null;
	}

	/// <summary>
	/// Counts loose bomb units first, then checks whether any of the three weapon slots holds the
	/// bomb item.
	/// </summary>
	public bool HasBombInInventory()
	{
		if (GetCountOfItemInInventory(Landfall.Network.PhotonServerHandler.BOMB_ITEM_INDEX) > 0) return true;
		Pickup ping;
		ping = GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot01);
		if (ping != null && ping.m_itemIndex == Landfall.Network.PhotonServerHandler.BOMB_ITEM_INDEX) return true;
		ping = GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot02);
		if (ping != null && ping.m_itemIndex == Landfall.Network.PhotonServerHandler.BOMB_ITEM_INDEX) return true;
		ping = GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot03);
		if (ping != null && ping.m_itemIndex == Landfall.Network.PhotonServerHandler.BOMB_ITEM_INDEX) return true;
		return false;
	}

	public int GetCountOfSoulsInInventory()
	{
		return GetCountOfItemInInventory(PhotonServerHandler.SOUL_ITEM_INDEX);
	}

	/// <summary>
	/// Counts only loose units, so equipped units and attachments of the type are excluded.
	/// </summary>
	public int GetCountOfItemInInventory(int index)
	{
		int num = 0;
		for (int i = 0; i < this.items[index].m_quanitity; i++)
		{
			if (this.items[index].equipedSlots[i] == Pickup.EquipSlots.None)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Any other type in the throw slot is released first, so only one type occupies it at a time.
	/// Adding the type already there marks more of its units. At most amount loose units are
	/// marked; if fewer are loose, all of them are.
	/// </summary>
	public void PutObjectsInThrowSlot(int index, int amount)
	{
		int typeInThrowSlot = this.GetTypeInThrowSlot();
		if (typeInThrowSlot != -1 && typeInThrowSlot != index)
		{
			this.RemoveObjectsInThrowSlot(typeInThrowSlot, this.GetCountInThrowSlot(typeInThrowSlot));
		}
		int num = 0;
		for (int i = 0; i < this.items[index].equipedSlots.Count; i++)
		{
			if (num >= amount)
			{
				break;
			}
			if (this.items[index].equipedSlots[i] == Pickup.EquipSlots.None)
			{
				this.items[index].equipedSlots[i] = Pickup.EquipSlots.ThrowableSlot;
				num++;
			}
		}
	}

	public void RemoveObjectsInThrowSlot(int index, int amount)
	{
		int num = 0;
		for (int i = 0; i < this.items[index].equipedSlots.Count; i++)
		{
			if (num >= amount)
			{
				break;
			}
			if (this.items[index].equipedSlots[i] == Pickup.EquipSlots.ThrowableSlot)
			{
				this.items[index].equipedSlots[i] = Pickup.EquipSlots.None;
				num++;
			}
		}
	}

	/// <summary>
	/// Returns the lowest item index that has any unit in the throw slot, or -1 when the slot is
	/// empty.
	/// </summary>
	public int GetTypeInThrowSlot()
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			for (int j = 0; j < this.items[i].equipedSlots.Count; j++)
			{
				if (this.items[i].equipedSlots[j] == Pickup.EquipSlots.ThrowableSlot)
				{
					return i;
				}
			}
		}
		return -1;
	}

	public bool ThrowSlotEmpty()
	{
		return this.GetTypeInThrowSlot() == -1;
	}

	public int GetCountInThrowSlot(int index)
	{
		int num = 0;
		for (int i = 0; i < this.items[index].equipedSlots.Count; i++)
		{
			if (this.items[index].equipedSlots[i] == Pickup.EquipSlots.ThrowableSlot)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Both attachments are detached before either is re-attached, so that each becomes a loose
	/// unit which Attatch can then pick up on the other weapon. Returns false unless both slots
	/// hold equipment.
	/// </summary>
	public bool SwapAttatchments(Pickup.EquipSlots slot01, Pickup.EquipSlots slot02, Pickup.AttatchSlot attatchSlot)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(slot02);
		Pickup equipmentInSlot2 = this.GetEquipmentInSlot(slot01);
		if (!equipmentInSlot || !equipmentInSlot2)
		{
			return false;
		}
		Pickup attatchmentInSlot = this.GetAttatchmentInSlot(slot01, attatchSlot);
		Pickup attatchmentInSlot2 = this.GetAttatchmentInSlot(slot02, attatchSlot);
		if (attatchmentInSlot)
		{
			this.Detatch(slot01, attatchSlot);
		}
		if (attatchmentInSlot2)
		{
			this.Detatch(slot02, attatchSlot);
		}
		if (attatchmentInSlot)
		{
			this.Attatch(attatchmentInSlot.m_itemIndex, slot02, Pickup.EquipSlots.None);
		}
		if (attatchmentInSlot2)
		{
			this.Attatch(attatchmentInSlot2.m_itemIndex, slot01, Pickup.EquipSlots.None);
		}
		return true;
	}

	/// <summary>
	/// A forced slot is kept only if it overlaps the pickup's allowed slots. Otherwise the method
	/// tries the free preferred slot, then any free allowed slot. It then falls back to the current
	/// weapon's slot when that slot is allowed, and finally to the preferred slot even if occupied.
	/// </summary>
	public Pickup.EquipSlots GetSlotToEquip(Pickup pickup, Pickup.EquipSlots forceSlot = Pickup.EquipSlots.None)
	{
		Pickup.EquipSlots result = forceSlot;
		if (forceSlot != Pickup.EquipSlots.None)
		{
			result = this.CanSwap(forceSlot, pickup.equipSlots);
		}
		if (result == Pickup.EquipSlots.None)
		{
			Pickup.EquipSlots allEquipedSlots = this.GetAllEquipedSlots();
			result = this.GetEquipSlot(pickup.prefredSlot, allEquipedSlots);
			if (result == Pickup.EquipSlots.None)
			{
				result = this.GetEquipSlot(pickup.equipSlots, allEquipedSlots);
				// A free WeaponSlot01 is passed over here in favour of WeaponSlot02. For example,
				// if slots 01 and 02 are allowed but slot 02 is occupied, the result becomes None
				// and falls through to the swap fallback below.
				if (result != Pickup.EquipSlots.None && result == Pickup.EquipSlots.WeaponSlot01)
				{
					result = this.GetEquipSlot(Pickup.EquipSlots.WeaponSlot02, allEquipedSlots);
				}
			}
			if (result == Pickup.EquipSlots.None)
			{
				result = this.CanSwap(this.weaponHandler.CurrentWeapon, pickup.equipSlots);
				if (result == Pickup.EquipSlots.None)
				{
					result = pickup.prefredSlot;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Before removing the equipped unit, any gun in the slot returns the rounds left in its
	/// magazine to this inventory.
	/// </summary>
	private bool Replace(Pickup.EquipSlots slotToEquip)
	{
		Pickup equipmentInSlot = this.GetEquipmentInSlot(slotToEquip);
		if (equipmentInSlot)
		{
			Gun gun = equipmentInSlot.Gun;
			if (gun)
			{
				gun.ReturnBulletsInMag(this.weaponHandler.CurrentWeapon, this);
			}
			this.RemoveEquipable(slotToEquip);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Enum.GetValues lists values in ascending numeric order, so this returns the lowest flag that
	/// lies in mask and is not yet equipped. None is never returned as a match, since masking with
	/// it yields zero.
	/// </summary>
	private Pickup.EquipSlots GetEquipSlot(Pickup.EquipSlots mask, Pickup.EquipSlots equipedSlots)
	{
		foreach (Pickup.EquipSlots equipSlots in (Pickup.EquipSlots[])Enum.GetValues(typeof(Pickup.EquipSlots)))
		{
			if ((mask & equipSlots) != Pickup.EquipSlots.None && (equipedSlots & equipSlots) == Pickup.EquipSlots.None)
			{
				return equipSlots;
			}
		}
		return Pickup.EquipSlots.None;
	}

	/// <summary>
	/// Returns the lowest flag shared by both masks, or None when they do not overlap. Callers
	/// treat a None result as meaning the item cannot go into that slot.
	/// </summary>
	private Pickup.EquipSlots CanSwap(Pickup.EquipSlots currentSlot, Pickup.EquipSlots weaponSlots)
	{
		foreach (Pickup.EquipSlots equipSlots in (Pickup.EquipSlots[])Enum.GetValues(typeof(Pickup.EquipSlots)))
		{
			if ((currentSlot & equipSlots) != Pickup.EquipSlots.None && (weaponSlots & equipSlots) != Pickup.EquipSlots.None)
			{
				return equipSlots;
			}
		}
		return Pickup.EquipSlots.None;
	}

	/// <summary>
	/// ORs together the slot flags of all equipped units, leaving out attachments. Loose units
	/// contribute nothing.
	/// </summary>
	public Pickup.EquipSlots GetAllEquipedSlots()
	{
		Pickup.EquipSlots equipSlots = Pickup.EquipSlots.None;
		for (int i = 0; i < this.items.Length; i++)
		{
			for (int j = 0; j < this.items[i].equipedSlots.Count; j++)
			{
				if (this.items[i].equipedSlots[j] != Pickup.EquipSlots.None && this.items[i].attatchSlots[j] == Pickup.AttatchSlot.None)
				{
					equipSlots |= this.items[i].equipedSlots[j];
				}
			}
		}
		return equipSlots;
	}

	/// <summary>
	/// Both directions are checked: slot02's item must fit slot01, and any item in slot01 must fit
	/// slot02. Slot02 must hold equipment, or the first check throws.
	/// </summary>
	public void SwapWeapons(Pickup.EquipSlots slot01, Pickup.EquipSlots slot02)
	{
		if (this.CanSwap(slot01, this.GetEquipmentInSlot(slot02).equipSlots) == Pickup.EquipSlots.None)
		{
			return;
		}
		Pickup equipmentInSlot = this.GetEquipmentInSlot(slot01);
		if (equipmentInSlot && this.CanSwap(slot02, equipmentInSlot.equipSlots) == Pickup.EquipSlots.None)
		{
			return;
		}
		Debug.Log(string.Concat(new object[]
		{
			"Should Swap ",
			slot01,
			" : ",
			slot02
		}));
		this.ChangeEquipSlot(slot01, slot02);
		this.weaponHandler.CurrentWeapon = this.weaponHandler.CurrentWeapon;
		InventoryUI.RepaintInventory();
	}

	/// <summary>
	/// Both searches finish before any label is written. Otherwise the second search would find the
	/// unit just moved into slot02. Because the loops do not stop early, the last matching unit
	/// wins in each search.
	/// </summary>
	private void ChangeEquipSlot(Pickup.EquipSlots slot01, Pickup.EquipSlots slot02)
	{
		int num = -1;
		int num2 = -1;
		for (int i = 0; i < this.items.Length; i++)
		{
			for (int j = 0; j < this.items[i].equipedSlots.Count; j++)
			{
				if (this.items[i].equipedSlots[j] == slot01 && this.items[i].m_quanitity > 0 && this.items[i].attatchSlots[j] == Pickup.AttatchSlot.None)
				{
					num = i;
					num2 = j;
				}
			}
		}
		int num3 = -1;
		int num4 = -1;
		for (int k = 0; k < this.items.Length; k++)
		{
			for (int l = 0; l < this.items[k].equipedSlots.Count; l++)
			{
				if (this.items[k].equipedSlots[l] == slot02 && this.items[k].m_quanitity > 0 && this.items[k].attatchSlots[l] == Pickup.AttatchSlot.None)
				{
					num3 = k;
					num4 = l;
				}
			}
		}
		Debug.Log(string.Concat(new object[]
		{
			slot02,
			" ",
			num3,
			" : ",
			num4,
			"."
		}));
		if (num != -1)
		{
			this.items[num].equipedSlots[num2] = slot02;
		}
		if (num4 != -1)
		{
			this.items[num3].equipedSlots[num4] = slot01;
		}
		// The per-slot ammo, fire mode and pickup object fields are exchanged only for pairs of
		// the three weapon slots. Other slots change labels only.
		int num5 = 0;
		int num6 = 0;
		GameObject gameObject = null;
		switch (slot01)
		{
		case Pickup.EquipSlots.WeaponSlot01:
			num5 = this.weapon01Ammo;
			num6 = this.weapon01FireMode;
			gameObject = this.weapon01;
			switch (slot02)
			{
			case Pickup.EquipSlots.WeaponSlot02:
				this.weapon01Ammo = this.weapon02Ammo;
				this.weapon02Ammo = num5;
				this.weapon01FireMode = this.weapon02FireMode;
				this.weapon02FireMode = num6;
				this.weapon01 = this.weapon02;
				this.weapon02 = gameObject;
				break;
			case Pickup.EquipSlots.WeaponSlot03:
				this.weapon01Ammo = this.weapon03Ammo;
				this.weapon03Ammo = num5;
				this.weapon01FireMode = this.weapon03FireMode;
				this.weapon03FireMode = num6;
				this.weapon01 = this.weapon03;
				this.weapon03 = gameObject;
				break;
			}
			break;
		case Pickup.EquipSlots.WeaponSlot02:
			num5 = this.weapon02Ammo;
			num6 = this.weapon02FireMode;
			gameObject = this.weapon02;
			switch (slot02)
			{
			case Pickup.EquipSlots.WeaponSlot01:
				this.weapon02Ammo = this.weapon01Ammo;
				this.weapon01Ammo = num5;
				this.weapon02FireMode = this.weapon01FireMode;
				this.weapon01FireMode = num6;
				this.weapon02 = this.weapon01;
				this.weapon01 = gameObject;
				break;
			case Pickup.EquipSlots.WeaponSlot03:
				this.weapon02Ammo = this.weapon03Ammo;
				this.weapon03Ammo = num5;
				this.weapon02FireMode = this.weapon03FireMode;
				this.weapon03FireMode = num6;
				this.weapon02 = this.weapon03;
				this.weapon03 = gameObject;
				break;
			}
			break;
		case Pickup.EquipSlots.WeaponSlot03:
			num5 = this.weapon03Ammo;
			num6 = this.weapon03FireMode;
			gameObject = this.weapon03;
			switch (slot02)
			{
			case Pickup.EquipSlots.WeaponSlot01:
				this.weapon03Ammo = this.weapon01Ammo;
				this.weapon01Ammo = num5;
				this.weapon03FireMode = this.weapon01FireMode;
				this.weapon01FireMode = num6;
				this.weapon03 = this.weapon01;
				this.weapon01 = gameObject;
				break;
			case Pickup.EquipSlots.WeaponSlot02:
				this.weapon03Ammo = this.weapon02Ammo;
				this.weapon02Ammo = num5;
				this.weapon03FireMode = this.weapon02FireMode;
				this.weapon02FireMode = num6;
				this.weapon03 = this.weapon02;
				this.weapon02 = gameObject;
				break;
			}
			break;
		}
		this.SwapAttatchments(slot01, slot02);
	}

	/// <summary>
	/// Positions of both slots' attachments are gathered before anything is relabelled, so that no
	/// attachment is moved twice.
	/// </summary>
	private void SwapAttatchments(Pickup.EquipSlots slot01, Pickup.EquipSlots slot02)
	{
		List<int> list = new List<int>();
		List<int> list2 = new List<int>();
		for (int i = 0; i < this.items.Length; i++)
		{
			for (int j = 0; j < this.items[i].equipedSlots.Count; j++)
			{
				if (this.items[i].equipedSlots[j] == slot01 && this.items[i].attatchSlots[j] != Pickup.AttatchSlot.None)
				{
					list.Add(i);
					list2.Add(j);
				}
			}
		}
		List<int> list3 = new List<int>();
		List<int> list4 = new List<int>();
		for (int k = 0; k < this.items.Length; k++)
		{
			for (int l = 0; l < this.items[k].equipedSlots.Count; l++)
			{
				if (this.items[k].equipedSlots[l] == slot02 && this.items[k].attatchSlots[l] != Pickup.AttatchSlot.None)
				{
					list3.Add(k);
					list4.Add(l);
				}
			}
		}
		for (int m = 0; m < list.Count; m++)
		{
			this.items[list[m]].equipedSlots[list2[m]] = slot02;
		}
		for (int n = 0; n < list3.Count; n++)
		{
			this.items[list3[n]].equipedSlots[list4[n]] = slot01;
		}
	}

	/// <summary>
	/// With includeEquiped set, returns one entry per type that has any units. Otherwise, only
	/// types allowed in the inventory are listed: a stackable type once if any unit is loose, and a
	/// non-stackable type once per loose unit. For example, 3 non-stackable units with 1 equipped
	/// give 2 entries.
	/// </summary>
	public Item[] ItemCount(bool includeEquiped = false)
	{
		List<Item> list = new List<Item>();
		for (int i = 0; i < this.items.Length; i++)
		{
			if (includeEquiped)
			{
				if (this.items[i].m_quanitity > 0)
				{
					list.Add(this.items[i]);
				}
			}
			else
			{
				ItemDataEntry dataEntry = Inventory.database.GetDataEntry(i);				
				if (this.items[i].m_quanitity > 0 && dataEntry.pickup.canExistInInventory)
				{
					if (dataEntry.pickup.stackable)
					{
						if (this.OneExistsInInventoryOfType(dataEntry, i))
						{
							list.Add(this.items[i]);
						}
					}
					else
					{
						for (int j = 0; j < this.HowManyExistsInInventoryOfType(i); j++)
						{
							list.Add(this.items[i]);
						}
					}
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Builds the same entries as ItemCount but returns the list instead of an array.
	/// </summary>
	public List<Item> ItemCountList(bool includeEquiped = false)
	{
		List<Item> list = new List<Item>();
		for (int i = 0; i < this.items.Length; i++)
		{
			if (includeEquiped)
			{
				if (this.items[i].m_quanitity > 0)
				{
					list.Add(this.items[i]);
				}
			}
			else
			{
				ItemDataEntry dataEntry = Inventory.database.GetDataEntry(i);
				if (this.items[i].m_quanitity > 0 && dataEntry.pickup.canExistInInventory)
				{
					if (dataEntry.pickup.stackable)
					{
						if (this.OneExistsInInventoryOfType(dataEntry, i))
						{
							list.Add(this.items[i]);
						}
					}
					else
					{
						for (int j = 0; j < this.HowManyExistsInInventoryOfType(i); j++)
						{
							list.Add(this.items[i]);
						}
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the database pickup for the lowest-indexed type that has a non-attachment unit in
	/// the slot, or null when there is none.
	/// </summary>
	public Pickup GetEquipmentInSlot(Pickup.EquipSlots slot)
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			for (int j = 0; j < this.items[i].equipedSlots.Count; j++)
			{
				if (this.items[i].equipedSlots[j] == slot && this.items[i].m_quanitity > 0 && this.items[i].attatchSlots[j] == Pickup.AttatchSlot.None)
				{
					return Inventory.database.GetDataEntry(i).pickup;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True as soon as one unit of the type is fully loose, meaning it is neither equipped nor
	/// attached.
	/// </summary>
	private bool OneExistsInInventoryOfType(ItemDataEntry data, int index)
	{
		for (int i = 0; i < this.items[index].attatchSlots.Count; i++)
		{
			if (this.items[index].attatchSlots[i] == Pickup.AttatchSlot.None && this.items[index].equipedSlots[i] == Pickup.EquipSlots.None)
			{
				return true;
			}
		}
		return false;
	}

	public int HowManyExistsInInventoryOfType(int index)
	{
		int num = 0;
		for (int i = 0; i < this.items[index].attatchSlots.Count; i++)
		{
			if (this.items[index].attatchSlots[i] == Pickup.AttatchSlot.None && this.items[index].equipedSlots[i] == Pickup.EquipSlots.None)
			{
				num++;
			}
		}
		return num;
	}
}
