/*
 * Drives one equipment slot in the inventory UI: hovering reports the slot to InventoryUI as the
 * drop target and highlights it, and a left press on a slot holding equipment starts a drag from
 * it. The background colour eases each frame toward m_targetColor, which the pointer handlers
 * switch between the highlight and the colour captured at Start. Setup is a hook that subclasses
 * override to fill in the slot's contents.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UIItemSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public Transform[] turnOffWhenEmpty;

    public InventoryUI.DragDropSlot slot;
    [SerializeField]
    private Color m_heightlightedColor;
    private Color m_standardColor;
    private Color m_targetColor;
    private bool isDragging;
    [SerializeField]
    private RawImage m_backgroundImage;

    private void Start()
    {
        // Instances with isSlot cleared skip colour handling, so their background image is never
        // read or written here.
        if (!isSlot) return;

        m_standardColor = m_backgroundImage.color;
        m_targetColor = m_standardColor;
    }

    private void Update()
    {
        if (!isSlot) return;

        // Closes 10 × unscaled frame time of the remaining gap each frame, about a sixth at 60
        // fps, and keeps fading while Time.timeScale is 0.
        m_backgroundImage.color = Color.Lerp(m_backgroundImage.color, m_targetColor, 10f * Time.unscaledDeltaTime);
    }

    public bool isSlot = true;
    public void OnPointerEnter(PointerEventData eventData)
    {
        InventoryUI.SelectDropSlot(slot);

       m_targetColor = m_heightlightedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        InventoryUI.SelectDropSlot(InventoryUI.DragDropSlot.None);

        // While dragging, the highlight stays after the pointer leaves; OnPointerUp decides when
        // to clear it.
        if (!isDragging)      m_targetColor = m_standardColor;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Pickup.EquipSlots e = GetPickupEnum(slot);
            Pickup p = Player.localPlayer.m_inventory.GetEquipmentInSlot(e);

            // An empty slot cannot start a drag.
            if (!p) return;

            InventoryUI.BeginDrag(e, transform.position, Pickup.AttatchSlot.None);
            InventoryUI.RepaintInventory();
            isDragging = true;
            m_targetColor = m_heightlightedColor;
        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;

        isDragging = false;
        // Keeps the highlight if the button is released over this slot.
        if (!eventData.hovered.Contains(gameObject)) m_targetColor = m_standardColor;
    }

    public Pickup.EquipSlots GetPickupEnum(InventoryUI.DragDropSlot slot)
    {
        // Drop slots with no equipment counterpart map to None.
        Pickup.EquipSlots s = Pickup.EquipSlots.None;

        switch (slot)
        {
            case InventoryUI.DragDropSlot.Weapon01:
                s = Pickup.EquipSlots.WeaponSlot01;
                break;
            case InventoryUI.DragDropSlot.Weapon02:
                s = Pickup.EquipSlots.WeaponSlot02;
                break;
            case InventoryUI.DragDropSlot.Weapon03:
                s = Pickup.EquipSlots.WeaponSlot03;
                break;
            case InventoryUI.DragDropSlot.Grenade:
                s = Pickup.EquipSlots.ThrowableSlot;
                break;
            default:
                break;
        }

        return s;
    }

    public virtual void Setup(Pickup.EquipSlots slot)
    {
    }
}
