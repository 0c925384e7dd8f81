/*
 * An altar that the local player uses with souls. The prompt depends on the souls in the inventory
 * and on whether any teammate is dead: the player can summon friends back, get a blessing, or is
 * told they need souls. Using it always opens the blessing menu for the altar summon.
 */
using UnityEngine;
using Landfall.Network;

public class Altar : Interactable
{
    private string HAS_SOUL_PROMPT;

    private string NO_SOULS_PROMPT;

    private string BLESSING_PROMPT;

    private PhotonServerHandler m_ServerHandler;

    private void Start()
    {
        m_ServerHandler = FindObjectOfType<PhotonServerHandler>();
        // The key name is read once at Start, so rebinding interact later does not change these
        // prompts.
        HAS_SOUL_PROMPT = string.Format("PRESS [ {0} ] TO SUMMON BACK YOUR FRIENDS", TABGInput.PlayerActions.GetCurrentBinds(TABGInput.PlayerActions.Instance.m_Interact));
        BLESSING_PROMPT = string.Format("PRESS [ {0} ] TO GET A BLESSING", TABGInput.PlayerActions.GetCurrentBinds(TABGInput.PlayerActions.Instance.m_Interact));
        NO_SOULS_PROMPT = string.Format("YOU NEED SOULS TO USE THIS ALTAR!");
    }

    public override string GetPrompt()
    {
        // With souls, the summon prompt shows only when the server handler reports dead teammates;
        // otherwise the blessing prompt shows.
        if (Player.localPlayer.m_inventory.GetCountOfSoulsInInventory() > 0)
        {
            if (!m_ServerHandler.HasDeadTeamMates())
            {
                return BLESSING_PROMPT;
            }
            return HAS_SOUL_PROMPT;
        }
        return NO_SOULS_PROMPT;
    }

    public override void Interact()
    {
        Player.localPlayer.BlessingMenu.Open(Player.localPlayer.m_altarSummon);
    }
}
