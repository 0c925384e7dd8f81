// Stand-in for TextMeshPro's TMPro.TMP_InputField: holds its text; setting a new text fires
// onValueChanged. Host-only (not engine API): EnterText types a text into it.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged => m_OnValueChanged;

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Host-only: sets the text as typed (onValueChanged); false when the field cannot be
        /// edited (inactive or not interactable). A listener's exception is logged.</summary>
        public bool EnterText(string value)
        {
            if (!IsActive() || !IsInteractable()) return false;
            EventSystem.Guarded(() => text = value);
            return true;
        }
    }
}
