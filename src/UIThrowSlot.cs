/*
 * Shows the throwable slot in the inventory UI. Setup fills the name, count and icon for an item
 * type, or hides them for -1; a right click empties the slot and a left press starts a drag.
 * Hovering marks the grenade slot as the drop target and highlights the background, which eases
 * toward its target colour each frame. The drag flag clears when the left mouse button is
 * released.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using TMPro;

public class UIThrowSlot : MonoBehaviour,IPointerDownHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField]
    private Color m_heightlightedColor;
    private Color m_standardColor;
    private Color m_targetColor;
    [SerializeField]
    private RawImage m_backgroundImage;

    [SerializeField]
    private TextMeshProUGUI m_itemName;
    [SerializeField]
    private TextMeshProUGUI m_itemCount;
    [SerializeField]
    private Image m_icon;
    private bool isDragging;

    private void Start()
    {
        m_standardColor = m_backgroundImage.color;
        // Name, count and icon stay hidden until Setup is given an item type.
        m_itemName.enabled = false;
        m_itemCount.enabled = false;
        m_icon.enabled = false;
        m_targetColor = m_standardColor;
    }
    
    public void Setup(int type)
    {
        if (type == -1)
        {
            m_itemName.enabled = false;
            m_itemCount.enabled = false;
            m_icon.enabled = false;
            return;
        }

        m_itemName.enabled = true;
        m_itemCount.enabled = true;
        m_icon.enabled = true;
        ItemDataEntry i = Inventory.database.GetDataEntry(type);
        m_itemName.text = i.pickup.itemName;
        // The count is read from the local player's inventory for this type.
        m_itemCount.text = Player.localPlayer.m_inventory.GetCountInThrowSlot(type).ToString();
        m_icon.sprite = i.icon;
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        if (eventData.button == PointerEventData.InputButton.Right)
        {
            int i = Player.localPlayer.m_inventory.GetTypeInThrowSlot();
            if (i == -1) return;

            // Removes the slot's whole count of that type at once, then redraws the inventory.
            Player.localPlayer.m_inventory.RemoveObjectsInThrowSlot(i, Player.localPlayer.m_inventory.GetCountInThrowSlot(i));
            InventoryUI.RepaintInventory();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            InventoryUI.BeginDrag(m_backgroundImage.transform.position);
            isDragging = true;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        InventoryUI.SelectDropSlot(InventoryUI.DragDropSlot.Grenade);

        m_targetColor = m_heightlightedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // While dragging, leaving keeps the highlight; Update clears it when the drag ends.
        if (!isDragging)    m_targetColor = m_standardColor;
    }

    private void Update()
    {
        // Closes 10 × unscaled frame time of the gap per frame, so the fade runs while time is
        // paused.
        m_backgroundImage.color = Color.Lerp(m_backgroundImage.color, m_targetColor, 10f * Time.unscaledDeltaTime);

        // The mouse release is polled here because this class has no pointer-up handler.
        if (isDragging && Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            m_targetColor = m_standardColor;
        }
    }

}
