/*
 * Fills one team box of the scoreboard: a header with place and team name, one pooled row per
 * player sorted by kills, and the team's kill total. The scoreboard calls Populate once for each
 * place. Rows are reused by index, created when missing and destroyed when the team has shrunk.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

namespace Landfall.Network
{
    public class TeamStandingScoreboardUIHandler : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_TeamNameText;
        [SerializeField] private TextMeshProUGUI m_KillsPerTeamText;
        [SerializeField] private GameObject m_PlayerCell;

        private TABGPlayerClient[] m_PlayersInTeam;

        private TeamWrapper m_Teamwrapper;

        private List<PlayerStandingScoreboardHandler> m_PlayerScoresUI = new List<PlayerStandingScoreboardHandler>();

        public void Populate(TeamWrapper team, int place, TABGPlayerClient localPlayer)
        {
            DestroyBoard();

            PopulatePlayersInTeam(team, place, localPlayer);
        }

        private void PopulatePlayersInTeam(TeamWrapper team, int place, TABGPlayerClient localPlayer)
        {
            // place is zero-based, so place 0 shows as TEAM #1.
            m_TeamNameText.text = "TEAM #" + (place + 1) + "   " + team.TeamName.ToUpper();

            m_Teamwrapper = team;
            // Rows follow kill order, with the most kills first.
            m_PlayersInTeam = SortPlayersAccordingToKills(m_Teamwrapper.PlayersInTeam.ToArray());

            GameObject p;
            TABGPlayerClient player;
            int playerCount = m_PlayersInTeam.Length;
            Debug.Log("Populating TeamBox with: " + place + " : " + playerCount + " Players!");
            for (int i = 0; i < playerCount; i++)
            {
                player = m_PlayersInTeam[i];

                PlayerStandingScoreboardHandler playerScore;
                // A row is made only when the pool is shorter than the player count; otherwise the
                // existing row at this index is refilled.
                if (i >= m_PlayerScoresUI.Count)
                {
                    p = Instantiate(m_PlayerCell);
                    playerScore = p.GetComponent<PlayerStandingScoreboardHandler>();

                    m_PlayerScoresUI.Add(playerScore);
                }
                else
                {
                    p = m_PlayerScoresUI[i].gameObject;
                    playerScore = p.GetComponent<PlayerStandingScoreboardHandler>();
                }

                playerScore.Populate(player, localPlayer);
                p.transform.SetParent(transform, false);
                p.SetActive(true);
            }

            // Surplus rows are removed from the end backwards, so RemoveAt never shifts entries
            // that are still to be visited.
            if (m_PlayerScoresUI.Count > playerCount)
            {
                for (int i = m_PlayerScoresUI.Count - 1; i >= playerCount; i--)
                {
                    Destroy(m_PlayerScoresUI[i].gameObject);
                    m_PlayerScoresUI.RemoveAt(i);
                }
            }
            m_KillsPerTeamText.text = "KILLS: " + m_Teamwrapper.Kills;
        }

        private void DestroyBoard()
        {
        }

        /// <summary>
        /// Bubble sort in place on the given array, descending by NumberOfKills, returning the same
        /// array. Equal counts keep their order because only strictly smaller neighbours swap. For
        /// example, kills 2, 5, 3 become 5, 3, 2.
        /// </summary>
        private TABGPlayerClient[] SortPlayersAccordingToKills(TABGPlayerClient[] p)
        {
            TABGPlayerClient[] temp = p;
            
            TABGPlayerClient a;
            for (int i = temp.Length - 1; i >= 0; i--)
            {
                for (int j = 0; j < i; j++)
                {
                    if (temp[j].NumberOfKills < temp[j + 1].NumberOfKills)
                    {
                        a = temp[j];
                        temp[j] = temp[j + 1];
                        temp[j + 1] = a;
                    }
                }
            }

            return temp;
        }
    }
}
