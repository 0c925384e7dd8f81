// Stand-in for the engine's UnityEngine.UI.Toggle: setting isOn to a new value fires onValueChanged.
// Host-only (not engine API): Press clicks it, as the mouse would (flips isOn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Press();
        }

        /// <summary>Host-only: clicks the toggle; returns false when it is inactive or not interactable.</summary>
        public bool Press()
        {
            if (!IsActive() || !IsInteractable()) return false;
            EventSystem.Guarded(() => isOn = !isOn);
            return true;
        }
    }
}
