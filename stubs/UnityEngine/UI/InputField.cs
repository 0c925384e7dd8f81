// Stand-in for the engine's UnityEngine.UI.InputField: holds its text. Host-only (not engine API):
// EnterText types a text into it and ends the edit (fires onEndEdit).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";

        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        /// <summary>Host-only: sets the text as typed and ends the edit; false when the field cannot
        /// be edited (inactive or not interactable).</summary>
        public bool EnterText(string value)
        {
            if (!IsActive() || !IsInteractable()) return false;
            text = value;
            EventSystems.EventSystem.Guarded(() => onEndEdit.Invoke(m_Text));
            return true;
        }
    }
}
