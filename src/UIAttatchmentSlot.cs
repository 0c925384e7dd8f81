/*
 * Handles one attachment slot of the equipment shown in a parent item slot. Right-click detaches
 * what sits here and repaints the inventory. Left press starts a drag only if that equipment has
 * this slot attached, and hover or drag fades the BG child image to a highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAttatchmentSlot : MonoBehaviour , IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	private UIItemSlot parentSlot;
	[SerializeField]
	private Color m_heightlightedColor;
	private Color m_standardColor;
	private Color m_targetColor;
	private Image m_backgroundImage;


	private bool isDragging = false;



	#region variables
	[SerializeField]
	private Pickup.AttatchSlot slot;
	#endregion

	void Start()
	{
		// Needs a child named BG with an Image; its starting color is kept as the standard color.
		m_backgroundImage = transform.Find("BG").GetComponent<Image>();
		m_standardColor = m_backgroundImage.color;
		m_targetColor = m_standardColor;
	}
    #region InputCallbacks
    public void OnPointerClick(PointerEventData eventData)
	{
		if(eventData.button == PointerEventData.InputButton.Right)
		{
			
			Player.localPlayer.m_inventory.Detatch(parentSlot.GetPickupEnum(parentSlot.slot), slot);
			InventoryUI.RepaintInventory();

			Player.localPlayer.m_weaponHandler.CurrentWeapon = Player.localPlayer.m_weaponHandler.CurrentWeapon;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{

			// Dragging needs equipment in the parent slot whose attached slots include this one;
			// otherwise the press is ignored.
			if (Player.localPlayer.m_inventory.GetEquipmentInSlot(parentSlot.GetPickupEnum(parentSlot.slot)) == false)
			{
				return;
			}

			var allSlots = Player.localPlayer.m_inventory.GetAllAttatchedSlots(parentSlot.GetPickupEnum(parentSlot.slot));

			bool gotSlot = false;
			for(int i = 0; i < allSlots.Length; i++)
			{
				if(allSlots[i] == slot)
				{
					gotSlot = true;
					break;
				}
			}

			if (gotSlot == false)
			{
				return;
			}

		

			if (eventData.button == PointerEventData.InputButton.Left)
			{
				InventoryUI.BeginDrag(parentSlot.GetPickupEnum(parentSlot.slot), m_backgroundImage.transform.position, slot);
				isDragging = true;
			}
		
		
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		m_targetColor = m_heightlightedColor;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (isDragging == false)
		{
			m_targetColor = m_standardColor;
		}
	}

	private void Update()
	{
		// Each frame moves 10 × unscaled delta of the way to the target, so a 16 ms frame moves
		// 16%, and the fade runs even at time scale 0.
		m_backgroundImage.color = Color.Lerp(m_backgroundImage.color, m_targetColor, 1f * 10 * Time.unscaledDeltaTime);
		if(isDragging == true)
		{
			// Releasing the left button anywhere ends the drag.
			if(Input.GetMouseButtonUp(0))
			{
				isDragging = false;
				m_targetColor = m_standardColor;
			}
		}
	}
	#endregion
}
