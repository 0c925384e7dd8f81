/*
 * Shows the team scoreboard while Q is held, or for a set time when the PhotonServerHandler asks
 * for it, and rebuilds it when team scores change. Populate starts the PopulateTeams coroutine.
 * That coroutine fills pooled team boxes in standings order, waits a frame, forces a layout pass
 * and then trims surplus boxes. m_ShallStayOpen blocks the Q key during a timed display, so a key
 * release cannot close it early.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;

namespace Landfall.Network
{
    public class ScoreboardUIHandler : MonoBehaviour
    {
        [SerializeField] private GameObject m_ScoreBoardObject;
        [SerializeField] private GameObject m_TeamBoxCell;
        [SerializeField] private Transform m_BoxGridObject;
        [SerializeField] private TextMeshProUGUI m_GoalText;

        [SerializeField] private Color m_EnemyColor;
        [SerializeField] private Color m_FriendlyColor;

        private PhotonServerHandler m_MultiplayerManager;

        private bool m_ShallStayOpen = false;

        /// <summary>
        /// Guards the one-time scores-changed subscription made at the end of the first populate.
        /// </summary>
        private bool m_ScoresChangedActionAdded = false;

        /// <summary>
        /// Pool of team boxes reused across populates; index i holds the box for place i.
        /// </summary>
        private List<TeamStandingScoreboardUIHandler> m_TeamStandingsUI = new List<TeamStandingScoreboardUIHandler>();

        private void Awake()
        {
            // Hidden in Awake, before Start subscribes, so the board starts closed.
            HideScoreboard();

            m_MultiplayerManager = FindObjectOfType<PhotonServerHandler>();
        }

        private void Start()
        {
            m_MultiplayerManager.AddOnTeamScoresChanged(OnTeamBoardChanged);
            m_MultiplayerManager.AddShowScoreBoardAction(ShowForSeconds);
        }

        private void Update()
        {
            if (m_ShallStayOpen)
                return;

            if (Input.GetKeyDown(KeyCode.Q))
                ShowScoreboard();
            if (Input.GetKeyUp(KeyCode.Q))
                HideScoreboard();
        }

        private void HideScoreboard()
        {
            m_ScoreBoardObject.SetActive(false);
        }

        private void ShowScoreboard()
        {
            // The board is activated in the same frame the coroutine starts; the boxes are filled
            // before its first yield.
            Populate();
            Finished();
        }

        private void Finished()
        {
            m_ScoreBoardObject.SetActive(true);
        }

        private void Populate()
        {
            StartCoroutine(PopulateTeams());
        }

        private IEnumerator PopulateTeams()
        {
            TeamStandings teamStandings = m_MultiplayerManager.GetTeamStandings();

            m_GoalText.text = "GET " + teamStandings.KillsToWin + " KILLS";

            int nrOfTeams = teamStandings.GetNumberOfTeams();
            int placeIndexInOrder;
            // The out value is compared as place minus one below, so a value of 1 highlights the
            // first box as friendly.
            List<TeamWrapper> topTeams = teamStandings.GetTopTeams(nrOfTeams, m_MultiplayerManager.LocalPlayer.GroupIndex, out placeIndexInOrder);
            Debug.Log("Populating Scoreboard with: " + nrOfTeams + " Teams!");

            TeamWrapper t;
            TeamStandingScoreboardUIHandler teamStandingUI;
            GameObject teamBox;
            for (int i = 0; i < nrOfTeams; i++)
            {
                t = m_MultiplayerManager.GetPlayersInTeam(topTeams[i].TeamIndex);

                // A pooled box is reused when one exists for this place; a new one is made only
                // when the pool is shorter than the team count.
                if (i >= m_TeamStandingsUI.Count)
                {
                    teamBox = Instantiate(m_TeamBoxCell);
                    teamStandingUI = teamBox.GetComponent<TeamStandingScoreboardUIHandler>();

                    m_TeamStandingsUI.Add(teamStandingUI);
                }
                else
                {
                    teamStandingUI = m_TeamStandingsUI[i];
                    teamBox = teamStandingUI.gameObject;
                }

                teamStandingUI.Populate(t, i, m_MultiplayerManager.LocalPlayer);

                if (i == placeIndexInOrder - 1)
                    teamBox.GetComponent<Image>().color = m_FriendlyColor;
                else
                    teamBox.GetComponent<Image>().color = m_EnemyColor;

                teamBox.transform.SetParent(m_BoxGridObject, true);
                // Reparenting with world position kept can change the local scale, so the scale is
                // reset to one straight after.
                teamBox.transform.localScale = Vector3.one;
                teamBox.SetActive(true);
            }

            // Waiting one frame lets the new children register before the vertical layout and the
            // canvases are forced to update.
            yield return 0;
            m_BoxGridObject.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
            Canvas.ForceUpdateCanvases();


            // Boxes beyond the current team count, for example five pooled for three teams, are
            // destroyed from the end so the RemoveAt indices stay valid.
            if (m_TeamStandingsUI.Count > nrOfTeams)
            {
                for (int i = m_TeamStandingsUI.Count - 1; i >= nrOfTeams; i--)
                {
                    Destroy(m_TeamStandingsUI[i].gameObject);

                    m_TeamStandingsUI.RemoveAt(i);
                }
            }
            if (!m_ScoresChangedActionAdded)
            {
                m_ScoresChangedActionAdded = true;
                m_MultiplayerManager.AddOnScoresChangedAction(OnTeamBoardChanged);
            }
        }

        IEnumerator WaitFramesThen(int frames, System.Action a)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return 0;
            }

            a.Invoke();
        }

        private void OnTeamBoardChanged()
        {
            // Once the game has ended, score changes leave the board as it is.
            if (m_MultiplayerManager.GameEnded)
                return;

            Populate();
        }

        public void ShowForSeconds(float time)
        {
            StartCoroutine(ShowForSecondsCoroutine(time));
        }

        private IEnumerator ShowForSecondsCoroutine(float time)
        {
            m_ShallStayOpen = true;
            ShowScoreboard();

            // Real-time seconds are used, so a paused or scaled time does not stretch the display.
            yield return new WaitForSecondsRealtime(time);

            HideScoreboard();
            m_ShallStayOpen = false;
        }
    }
}
