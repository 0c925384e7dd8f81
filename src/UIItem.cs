/*
 * Represents one item cell in the inventory UI: either an inventory entry set up by database
 * index, or a world pickup set up from the Pickup itself. Left press starts a drag of whichever it
 * holds and hides the icon. Right-click picks up a world pickup. For an inventory item, it
 * attaches the item to the current weapon, puts a blessing in the first free blessing slot, starts
 * healing, or uses a TranscentionOrb. SetRemoved leaves the cell as a highlighted blank.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class UIItem : MonoBehaviour , IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	#region variables
	public TextMeshProUGUI m_itemName;
	public TextMeshProUGUI m_itemCount;
	/// <summary>
	/// Set only by Setup(Pickup); when null, the cell stands for the inventory entry m_index.
	/// </summary>
	public Pickup worldPickup;
	public int m_index;
	public Image m_image;

	[SerializeField]
	private Color m_heightlightedColor;
	private Color m_standardColor;
	private Color m_targetColor;
	private Image m_backgroundImage;

	private bool isDragging = false;
	private bool isRemoved = false;
	#endregion
	#region Downside
	/// <summary>
	/// One of the Setup overloads must run before Update, since it fetches the background Image
	/// that Update fades.
	/// </summary>
	public void Setup(int index)
	{
		m_backgroundImage = GetComponent<Image>();
		if(!m_backgroundImage)
		{
			Debug.LogError("WLPSSBHA");
		}
		m_standardColor = m_backgroundImage.color;
		m_targetColor = m_standardColor;
		m_index = index;
		Pickup p = Inventory.database.GetDataEntry(index).pickup;

		m_itemName.text = p.itemName;

		BlessingPickup blessingPickup = p.gameObject.GetComponent<BlessingPickup>();
		if(blessingPickup)
		{
			m_itemName.color = Curse.GetColor(blessingPickup.currentBlessing);
		}

		if (Inventory.database.GetDataEntry(index).pickup.stackable)
		{
			// Stackable items show the total count of this index in the local inventory;
			// non-stackable ones hide the count label.
			m_itemCount.text = Player.localPlayer.m_inventory.HowManyExistsInInventoryOfType(index).ToString();
		}
		else
		{
			m_itemCount.gameObject.SetActive(false);
		}

		Sprite sprite = Inventory.database.GetDataEntry(index).icon;
		if (sprite != null)
		{
			m_image.gameObject.SetActive(true);
			m_image.sprite = sprite;
		}
		else
		{
			m_image.gameObject.SetActive(false);
			m_image.sprite = null;
		}
	}
	/// <summary>
	/// Unlike the index overload, the count comes from the pickup's own quantity and the icon is
	/// looked up by its m_itemIndex.
	/// </summary>
	public void Setup(Pickup p)
	{
		m_backgroundImage = GetComponent<Image>();
		if (!m_backgroundImage)
		{
			Debug.LogError("WLPSSBHA");
		}
		m_standardColor = m_backgroundImage.color;
		m_targetColor = m_standardColor;
		m_itemName.text = p.itemName;
		BlessingPickup blessingPickup = p.gameObject.GetComponent<BlessingPickup>();
		if (blessingPickup)
		{
			m_itemName.color = Curse.GetColor(blessingPickup.currentBlessing);
		}

		m_itemName.text = p.itemName;
		worldPickup = p;
		if (p.stackable)
		{
			m_itemCount.text = p.m_quanitity.ToString();
		}
		else
		{
			m_itemCount.gameObject.SetActive(false);
		}
		

		Sprite sprite = Inventory.database.GetDataEntry(p.m_itemIndex).icon;
		if (sprite != null)
		{
			m_image.gameObject.SetActive(true);
			m_image.sprite = sprite;
		}
		else
		{
			m_image.gameObject.SetActive(false);
			m_image.sprite = null;
		}
	}

	private void Update()
	{
		m_backgroundImage.color = Color.Lerp(m_backgroundImage.color, m_targetColor, 1f * 10 * Time.unscaledDeltaTime);
		if (isDragging == true)
		{
			if(Input.GetMouseButtonUp(0))
			{
				// Release restores the icon hidden in OnPointerDown unless SetRemoved has run.
				if(isRemoved == false)
				{
					isDragging = false;
					m_targetColor = m_standardColor;
					m_image.gameObject.SetActive(true);
				}
			}
		}
	}
	#endregion
	#region InputCallbacks
	public void OnPointerClick(PointerEventData eventData)
	{
		if(eventData.button == PointerEventData.InputButton.Right)
		{
			// Try to equip the item!
			if(worldPickup)
			{
				// World pickups go to the interaction handler with no target slot, and the armor
				// equip sound plays.
				Player.localPlayer.m_interactionHandler.PickUp(worldPickup, false, Pickup.EquipSlots.None);
				InventoryUI.PlayEquipArmorSound();
			}
			else
			{
				Pickup tempActualPickup = Player.localPlayer.m_inventory.GetPickupFromIndex(m_index);
				// Nothing happens if the inventory yields no pickup for this index.
				if (tempActualPickup == false)
				{
					return;
				}

				Debug.LogError("Inventory ui click: " + tempActualPickup.itemName + " ATTACH: " + tempActualPickup.attatchSlot.ToString());
				// Attachments replace whatever sits in the same attach slot on the current weapon:
				// the old one is detached first, then this one is attached.
				if(tempActualPickup.attatchSlot!= Pickup.AttatchSlot.None)
				{
					var attatchment = Player.localPlayer.m_inventory.GetAttatchmentInSlot(Player.localPlayer.m_weaponHandler.CurrentWeapon, tempActualPickup.attatchSlot);
					if (attatchment)
					{
						Player.localPlayer.m_inventory.Detatch(Player.localPlayer.m_weaponHandler.CurrentWeapon, tempActualPickup.attatchSlot);
					}
					Player.localPlayer.m_inventory.Attatch(tempActualPickup.m_itemIndex, Player.localPlayer.m_weaponHandler.CurrentWeapon, Pickup.EquipSlots.None);
					InventoryUI.PlayEquipAttatchSound();
				}

				// Blessings fill slots 01, 02 and 03 in that order, and the first empty slot ends
				// the click. With all three full, the item falls through to the later checks,
				// which are not exclusive, so one item can match several of them.
				if(tempActualPickup.GetComponent<BlessingPickup>())
				{
					Debug.LogError("Inventory ui click: BLESSING!");
					var inventory = Player.localPlayer.m_inventory;
					if(!inventory.GetEquipmentInSlot(Pickup.EquipSlots.BlessingSlot01))
					{
						Debug.LogError("Inventory ui click: FREE blessing spot: " + Pickup.EquipSlots.BlessingSlot01);
						inventory.PutBlessingInBlessingSlot(tempActualPickup.m_itemIndex, Pickup.EquipSlots.BlessingSlot01, Pickup.EquipSlots.None);

						InventoryUI.RepaintInventory();
						InventoryUI.CheckForChangedBlessings();
						return;
					}
					else if (!inventory.GetEquipmentInSlot(Pickup.EquipSlots.BlessingSlot02))
					{
						Debug.LogError("Inventory ui click: FREE blessing spot: " + Pickup.EquipSlots.BlessingSlot02);
						inventory.PutBlessingInBlessingSlot(tempActualPickup.m_itemIndex, Pickup.EquipSlots.BlessingSlot02, Pickup.EquipSlots.None);

						InventoryUI.RepaintInventory();
						InventoryUI.CheckForChangedBlessings();
						return;
					}
					else if (!inventory.GetEquipmentInSlot(Pickup.EquipSlots.BlessingSlot03))
					{
						Debug.LogError("Inventory ui click: FREE blessing spot: " + Pickup.EquipSlots.BlessingSlot03);
						inventory.PutBlessingInBlessingSlot(tempActualPickup.m_itemIndex, Pickup.EquipSlots.BlessingSlot03, Pickup.EquipSlots.None);

						InventoryUI.RepaintInventory();
						InventoryUI.CheckForChangedBlessings();
						return;
					}
				}

				HealingItem healingItem = tempActualPickup.GetComponent<HealingItem>();
				// Healing starts only below 100 health. The amount is multiplied by the healing
				// multiplier and the time divided by the speed multiplier: 50 over 4 s with
				// multipliers 1.5 and 2 gives 75 over 2 s. The inventory then closes.
				if (healingItem && Player.localPlayer.m_playerDeath.health < 100)
				{
					Player.localPlayer.m_healing.StartHealing(healingItem.healingAmount * Player.localPlayer.stats.healingMultipier, healingItem.healingTime / Player.localPlayer.stats.healingSpeedMultipier, tempActualPickup);
					InventoryUI.SetState(false);
					InventoryUI.StartUsingItem(tempActualPickup.m_itemIndex);
				}

				TranscentionOrb transcentionOrb = tempActualPickup.GetComponent<TranscentionOrb>();
				// Using a TranscentionOrb marks the player, removes one orb, sets the current
				// weapon again and activates the inactive TranscentionEye child.
				if(tempActualPickup && transcentionOrb)
				{
					Player.localPlayer.m_interactionHandler.hasTranscended = true;
					Player.localPlayer.m_inventory.RemoveItem(tempActualPickup.m_itemIndex, 1, Pickup.EquipSlots.None);

					Player.localPlayer.m_weaponHandler.CurrentWeapon = Player.localPlayer.m_weaponHandler.CurrentWeapon;
					Player.localPlayer.GetComponentInChildren<TranscentionEye>(true).gameObject.SetActive(true);

					InventoryUI.RepaintInventory();
				}
			}
		}

		

	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(eventData.button == PointerEventData.InputButton.Left)
		{
			if (!worldPickup)
			{
				// Inventory items drag by index and world pickups by reference; both start from
				// the icon's position.
				InventoryUI.BeginDrag(m_index, m_image.transform.position);
			}
			else
			{
				InventoryUI.BeginDrag(worldPickup, m_image.transform.position);
			}
			isDragging = true;
			m_targetColor = m_heightlightedColor;
			// The icon hides while dragging and returns on release in Update.
			m_image.gameObject.SetActive(false);
		}
		
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		m_targetColor = m_heightlightedColor;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if(isDragging == false)
		{
			m_targetColor = m_standardColor;
		}
	}

	/// <summary>
	/// Marks the cell as taken out: it stops the drag, keeps the highlight, and hides the icon,
	/// name and count. If the icon Image is gone, it returns before hiding anything.
	/// </summary>
	public void SetRemoved()
	{
		isRemoved = true;
		isDragging = false;
		m_targetColor = m_heightlightedColor;

		if(!m_image)
		{
			return;
		}

		m_image.gameObject.SetActive(false);
		m_itemName.gameObject.SetActive(false);
		m_itemCount.gameObject.SetActive(false);
	}
	#endregion
}
