/*
 * Lets the local player plant a bomb at this site. Both the prompt and the interaction depend on
 * whether the local player's inventory holds a bomb, and a plant is only sent to the server
 * handler as a request.
 */
using UnityEngine;
using TABGPhoton;

namespace Landfall.Network
{
    public class BombSiteInteractable : Interactable
    {
        PhotonServerHandler m_ServerHandler;
        string BOMB_PLANT_PROMPT;

        public override void Awake()
        {
            // Built once, from the interact binding in force at wake-up, so a later rebind is not
            // reflected in the prompt.
            BOMB_PLANT_PROMPT = $"PRESS [ {TABGInput.PlayerActions.GetCurrentBinds(TABGInput.PlayerActions.Instance.m_Interact)} ] TO PLANT BOMB";
        }

        private void Start()
        {
            if (m_ServerHandler == null)
                m_ServerHandler = PhotonServerHandler.instance;


        }



        public override string GetPrompt()
        {
            // With no local player, or one without a bomb, the fallback text is shown instead of
            // the plant prompt.
            if (Player.localPlayer)
            {
                if (Player.localPlayer.m_inventory.HasBombInInventory())
                {
                    return BOMB_PLANT_PROMPT;
                }
                else
                {
                    return "Where is the bomb?";
                }
            }

            return "Where is the bomb?";
        }

        public override void Interact()
        {
            if (Player.localPlayer)
            {
                if (Player.localPlayer.m_inventory.HasBombInInventory())
                {
                    Debug.Log("Planting bomb: ");
                    // Only a request goes to the server here; nothing is changed locally.
                    m_ServerHandler.RequestPlantBomb();
                }
                // onInteract fires whenever a local player exists, whether or not a plant was
                // requested.
                onInteract.Invoke();
            }

        }
    }
}
