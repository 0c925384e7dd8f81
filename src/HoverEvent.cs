/*
 * Relays pointer enter and exit on this UI element to enterEvent and exitEvent, which are set in
 * the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HoverEvent : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    public UnityEvent enterEvent;
    public UnityEvent exitEvent;

    public void OnPointerEnter(PointerEventData eventData)
    {
        enterEvent.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        exitEvent.Invoke();
    }

    /// <summary>
    /// Fires exit on disable so listeners are not left in the hovered state; it fires even if the
    /// pointer was not over the element.
    /// </summary>
    private void OnDisable()
    {
        exitEvent.Invoke();
    }
}
