/*
 * Interactable that shows a prompt to defuse the bomb with the player's current interact binding.
 * On use, it asks the server handler to defuse.
 */
using UnityEngine;
using Landfall.Network;

public class BombDefuseInteractable : Interactable
{
    PhotonServerHandler m_ServerHandler = null;
    void Start()
    {
        if (m_ServerHandler == null)
        {
            // Cached once, so the handler instance must exist before Start runs.
            m_ServerHandler = PhotonServerHandler.instance;
        }
    }

    public override string GetPrompt()
    { 
        return string.Format("PRESS [ {0} ] TO DEFUSE BOMB", TABGInput.PlayerActions.GetCurrentBinds(TABGInput.PlayerActions.Instance.m_Interact));
    }

    public override void Interact()
    {
        base.Interact();
        m_ServerHandler.RequestDefuse();
    }
}
