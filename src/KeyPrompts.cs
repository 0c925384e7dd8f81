/*
 * Rewrites the on-screen key prompt each frame for the local player. A seated player sees the exit
 * prompt with the current interact binding. Otherwise the interaction handler's prompt appears
 * when it is not empty, and the text stays blank.
 */
using TABGInput;
using TMPro;
using UnityEngine;

public class KeyPrompts : MonoBehaviour
{
    public TextMeshProUGUI text;
    private Sitting sitting;
    private TABGInput.PlayerActions m_playerActions;

    private void Start()
    {
        if (Player.localPlayer)
        {
            this.sitting = Player.localPlayer.GetComponent<Sitting>();
        }
        this.m_playerActions=TABGInput.PlayerActions.Instance;
    }
    private void Update()
    {
        // Cleared first so the prompt vanishes on any frame that sets nothing.
        this.text.text = "";
        if (Player.localPlayer)
        {
            // Start may run before the local player exists, so Sitting is looked up again here.
            if (this.sitting == null)
            {
                this.sitting = Player.localPlayer.GetComponent<Sitting>();
            }
            if (this.sitting.isSeated)
            {
                this.text.text = string.Format("PRESS [ {0} ] TO GET OUT", TABGInput.PlayerActions.GetCurrentBinds(m_playerActions.m_Interact));
                return;
            }
            if (!string.IsNullOrEmpty(Player.localPlayer.m_interactionHandler.m_promptText))
            {
                this.text.text = Player.localPlayer.m_interactionHandler.m_promptText;
            }
        }
    }
}
