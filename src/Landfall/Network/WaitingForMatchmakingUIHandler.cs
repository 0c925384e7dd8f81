/*
 * Shows matchmaking progress on a panel under a child named "Holder". Awake finds the text and
 * button, hooks the button to the scene reloader and hides the panel. UpdateText writes the
 * message for the join state and then shows it. Hide is the only public way to close the panel
 * again.
 */
using TABGPhoton.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.Network
{
    public class WaitingForMatchmakingUIHandler : MonoBehaviour
    {
        private GameObject m_CanvasHolder;
        private TextMeshProUGUI m_TextObject;

        private void Awake()
        {
            InitReferences();
        }

        private void InitReferences()
        {
            m_TextObject = GetComponentInChildren<TextMeshProUGUI>(includeInactive: true);

            // Requires a child named exactly "Holder"; Show and Hide toggle it, not this object.
            m_CanvasHolder = transform.Find("Holder").gameObject;

            var buttonReference = GetComponentInChildren<Button>(includeInactive: true);

            // Needs a ReloadScene in the scene when Awake runs; the button then reloads through
            // it.
            buttonReference.onClick.AddListener(
                FindObjectOfType<ReloadScene>().Reload
                );


            Hide();
        }


        private void Show()
        {
            m_CanvasHolder.SetActive(true);
        }

        public void Hide()
        {
            m_CanvasHolder.SetActive(false);
        }

        public void UpdateText(JoinState newState)
        {
            // States without a case keep the previous message, but the panel is still shown.
            switch (newState)
            {
                case JoinState.Searching:
                    m_TextObject.text = "SEARCHING FOR MATCH...";
                    break;
                case JoinState.Created:
                    m_TextObject.text = "CREATED MATCH, WAITING FOR SERVER...";
                    break;
                case JoinState.Joined:
                    m_TextObject.text = "JOINED MATCH, WAITING FOR SERVER...";
                    break;
                default:
                    break;
            }
            Show();

        }
    }
}
