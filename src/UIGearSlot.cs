/*
 * Drives the helmet or armor slot in the inventory UI. Setup shows the equipped pickup's icon and
 * a three-letter label. Left press drags from the head slot for Helmet and from the armor slot for
 * any other slot value, and hover selects this slot as the drop target with a color highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class UIGearSlot : MonoBehaviour , IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	private Image m_icon;
	[SerializeField]
	private Color m_heightlightedColor;
	private Color m_standardColor;
	private Color m_targetColor;
	[SerializeField]
	private RawImage m_backgroundImage;
	[SerializeField]
	private TextMeshProUGUI levelText;
	public InventoryUI.DragDropSlot slot;
	private bool isDragging = false;
	void Start()
	{
		m_standardColor = m_backgroundImage.color;
		m_icon.enabled = false;
		m_targetColor = m_standardColor;
	}

	#region InputCallbacks
	public void OnPointerClick(PointerEventData eventData)
	{
		
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left)
		{
			if (slot == InventoryUI.DragDropSlot.Helmet)
			{
				InventoryUI.BeginDrag(Pickup.EquipSlots.HeadSlot, m_backgroundImage.transform.position, Pickup.AttatchSlot.None);
			}
			else
			{
				InventoryUI.BeginDrag(Pickup.EquipSlots.ArmorSlot, m_backgroundImage.transform.position, Pickup.AttatchSlot.None);
			}
			isDragging = true;
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		InventoryUI.SelectDropSlot(slot);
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
		m_backgroundImage.color = Color.Lerp(m_backgroundImage.color, m_targetColor, 1f * 10 * Time.unscaledDeltaTime);
		// The highlight is held during a drag and dropped when the left button is released
		// anywhere.
		if (isDragging == true)
		{
			if (Input.GetMouseButtonUp(0))
			{
				isDragging = false;
				m_targetColor = m_standardColor;
			}
		}
	}
	#endregion


	public void Setup(Pickup p)
	{
		if(p != null)
		{
			m_icon.enabled = true;
			m_icon.sprite = LootDatabase.Instance.GetDataEntry(p.m_itemIndex).icon;
			// Uses the first three characters of the item name, so "Helmet" gives "Hel"; the name
			// needs at least three characters.
			levelText.text = p.itemName[0].ToString() + p.itemName[1].ToString() + p.itemName[2].ToString();
		}
		else
		{
			m_icon.enabled = false;
			levelText.text = "";
		}
	}
}
