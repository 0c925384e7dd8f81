/*
 * Shows one of the three blessing slots in the inventory UI. Setup displays the blessing pickup
 * placed there or clears it, and flags a change of blessing name. Left press starts a drag from
 * the matching blessing equip slot, and hover selects this slot as the drop target with a color
 * highlight.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIBlessingSlot : MonoBehaviour , IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	private bool m_WasChanged;
	private string m_LastBlessingName;

	/// <summary>
	/// Reading clears the flag, so each change is reported once: a second read returns false until
	/// Setup sees another name change.
	/// </summary>
	public bool WasChanged 
	{ 
		get
		{ 
			var finalResult = m_WasChanged;	
			m_WasChanged = false;
			return finalResult;
		}
		private set
		{
			m_WasChanged = value;
		}
	}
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
	public Curse BlessingInside { get; private set; }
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
			// Slot values other than the three blessing slots start no drag but still set
			// isDragging.
			switch (slot)
			{
				case InventoryUI.DragDropSlot.Blessing01:
					InventoryUI.BeginDrag(Pickup.EquipSlots.BlessingSlot01, m_backgroundImage.transform.position, Pickup.AttatchSlot.None);
					break;
				case InventoryUI.DragDropSlot.Blessing02:
					InventoryUI.BeginDrag(Pickup.EquipSlots.BlessingSlot02, m_backgroundImage.transform.position, Pickup.AttatchSlot.None);
					break;
				case InventoryUI.DragDropSlot.Blessing03:
					InventoryUI.BeginDrag(Pickup.EquipSlots.BlessingSlot03, m_backgroundImage.transform.position, Pickup.AttatchSlot.None);
					break;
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
		// Unscaled time keeps the fade running while the game's time scale is zero.
		m_backgroundImage.color = Color.Lerp(m_backgroundImage.color, m_targetColor, 1f * 10 * Time.unscaledDeltaTime);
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
			levelText.text = p.GetComponent<BlessingPickup>().currentBlessing.curseName;

            // Compares by item name, so swapping in another blessing with the same name does not
            // count as a change.
            if(p.itemName != m_LastBlessingName)
            {
                WasChanged = true;
            }

            m_LastBlessingName = p.itemName;

			BlessingInside = p.GetComponent<BlessingPickup>().currentBlessing;
		}
		else
		{
			m_icon.enabled = false;
			levelText.text = "";

            // An empty slot counts as a change only if a name was shown before. The first clear
            // after Start also counts, because the last name starts as null, not empty.
            if (string.Empty != m_LastBlessingName)
            {
                WasChanged = true;
            }

            m_LastBlessingName = string.Empty;
			BlessingInside = null;
		}
	}
}
