/*
 * On Awake, shows either the team walls or the solo walls. Outside a network match it shows team
 * walls. Otherwise it chooses by the room's match mode property, with solo walls for SOLO or any
 * mode other than SQUAD.
 */
using ExitGames.Client.Photon;
using UnityEngine;

namespace Landfall.Network
{
    public class TeamSoloSelectorBrawl : MonoBehaviour
    {
        [SerializeField] private GameObject m_TeamWalls;
        [SerializeField] private GameObject m_SoloWalls;

        private void Awake()
        {
            // Both sets start hidden so that exactly one ends up active.
            this.m_SoloWalls.SetActive(false);
            this.m_TeamWalls.SetActive(false);
            
            if (!PhotonServerConnector.IsNetworkMatch)
            {
                this.m_TeamWalls.SetActive(true);
                return;
            }
            
            var currentMatchMode = MatchMode.SOLO;

            // The cast needs the room property to be present and to hold a boxed MatchMode,
            // otherwise it throws. The SOLO value assigned just above is always overwritten here.
            currentMatchMode = (MatchMode) PhotonServerConnector.Client.CurrentRoom.CustomProperties[
                TABGKeys.MATCHMODE_KEY];
            switch (currentMatchMode)
            {
                case MatchMode.SOLO:
                    this.m_SoloWalls.SetActive(true);
                    break;
                case MatchMode.SQUAD:
                    this.m_TeamWalls.SetActive(true);
                    break;
                default:
                    this.m_SoloWalls.SetActive(true);
                    break;
            }
            

        }
    }
}
