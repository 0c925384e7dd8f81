// Stand-in for the engine's UnityEngine.UI.Button: onClick fires only when the button is clicked.
// Host-only (not engine API): Press clicks it, as the mouse would; a listener's exception is logged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Press();
        }

        /// <summary>Host-only: clicks the button; returns false when it is inactive or not interactable
        /// (then nothing fires).</summary>
        public bool Press()
        {
            if (!IsActive() || !IsInteractable()) return false;
            EventSystem.Guarded(m_OnClick.Invoke);
            return true;
        }
    }
}
