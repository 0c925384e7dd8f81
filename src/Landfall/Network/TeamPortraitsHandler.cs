/*
 * Keeps a row of portrait widgets under this object's first child, one widget per member of a
 * chosen team, only during a network match. Init subscribes OnTeamMatesUpdated to both the
 * team-updated and teammate-changed callbacks and calls it once. Each call reads the team again
 * and rebuilds every portrait through SetUpPortraits. Update then copies health, downed and dead
 * state from m_TeamMates into the stored widget references every frame. This relies on hpBars,
 * names, deadGraphics and m_TeamMates sharing indices.
 */
using ExitGames.Client.Photon;
using TABGPhoton.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Landfall.Network
{
    public class TeamPortraitsHandler : MonoBehaviour
    {
        PhotonServerHandler m_NetworkManager;
        TABGPlayerClient[] m_TeamMates;

        HealthBarHandler[] hpBars;
        TextMeshProUGUI[] names;
        GameObject[] deadGraphics;
        /// <summary>
        /// True selects team index 0 and false selects team 1, unless m_ShowFriendly overrides the
        /// choice.
        /// </summary>
        public bool friends = true;
        public GameObject portraitPrefab;
        public Color[] colors;
        int currentPlayerCount = 0;
        /// <summary>
        /// Static, so it is shared by every instance of this handler.
        /// </summary>
        static TABGColourDatabase m_ColourDatabase;

        void Start()
        {
            Init();
        }

        /// <summary>
        /// When set, the local player's own GroupIndex team replaces the friends choice.
        /// </summary>
        public bool m_ShowFriendly = false;

        public void Init()
        {
            if (PhotonServerConnector.IsNetworkMatch)
            {
                m_ColourDatabase = TABGColourDatabase.Instance;
                m_NetworkManager = PhotonServerHandler.instance;
                if (!m_NetworkManager)
                {
                    return;
                }
                m_NetworkManager.AddOnTeamsUpdatedAction(OnTeamMatesUpdated);
                m_NetworkManager.AddOnTeamMatesChangedAction(OnTeamMatesUpdated);
                OnTeamMatesUpdated();
            }
        }

        void OnTeamMatesUpdated()
        {
            var team = m_NetworkManager.GetPlayersInTeam((byte)(friends ? 0 : 1));

            if (m_ShowFriendly)
            {
                team = m_NetworkManager.GetPlayersInTeam(m_NetworkManager.LocalPlayer.GroupIndex);
            }


            if (team == null)
            {
                return;
            }

            // This is a snapshot copy. Later changes to the team's list are seen only at the next
            // callback.
            m_TeamMates = team.PlayersInTeam.ToArray();
            currentPlayerCount = m_TeamMates.Length;
            SetUpPortraits();
        }

        void Update()
        {
            if(!PhotonServerConnector.IsNetworkMatch)
            {
                return;
            }

            if (m_TeamMates == null)
            {
                return;
            }

            if (currentPlayerCount != m_TeamMates.Length)
            {
                currentPlayerCount = m_TeamMates.Length;
                SetUpPortraits();
            }

            // hpBars stays null until SetUpPortraits has run once.
            if(hpBars == null)
            {
                return;
            }

            for (int i = 0; i < hpBars.Length; i++)
            {
                hpBars[i].hpToDistplay = (m_TeamMates[i].Health);
                hpBars[i].displayDowned = (m_TeamMates[i].IsDowned);

                // The dead graphic is toggled only when its state differs. Portraits without a
                // "Death" child are skipped.
                if (((deadGraphics[i]) != null) && (deadGraphics[i].activeSelf != m_TeamMates[i].IsDead))
                {
                    deadGraphics[i].SetActive(m_TeamMates[i].IsDead);
                }
            }
        }

        void SetUpPortraits()
        {
            // Destroy all porttraits
            var childs = transform.GetChild(0).childCount;
            // Children are collected before any is destroyed. Unity's Destroy takes effect only at
            // the end of the frame, so the old portraits still exist while the new ones are added.
            var children = new Transform[childs];
            for (int i = 0; i < childs; i++)
            {
                children[i] = transform.GetChild(0).GetChild(i);
            }

            for (int i = 0; i < children.Length; i++)
            {
                Destroy(children[i].gameObject);
            }

            hpBars = new HealthBarHandler[currentPlayerCount];
            names = new TextMeshProUGUI[currentPlayerCount];
            deadGraphics = new GameObject[currentPlayerCount];

            for (int i = 0; i < currentPlayerCount; i++)
            {
                GameObject thisPortrait = Instantiate(portraitPrefab);
                thisPortrait.transform.SetParent(transform.GetChild(0), false);

                hpBars[i] = thisPortrait.GetComponentInChildren<HealthBarHandler>();
                hpBars[i].specificHP = true;

                names[i] = thisPortrait.GetComponentInChildren<TextMeshProUGUI>();
                names[i].text = m_TeamMates[i].PlayerName;

                // The name colour comes from the colour database by ColourIndex, but only when
                // colors has more entries than the player's team index. Otherwise the prefab's
                // colour stays.
                if (colors.Length > m_TeamMates[i].PlayerTeamIndex)
                {
                    names[i].color = m_ColourDatabase.GetColourByIndex(m_TeamMates[i].ColourIndex);

                }

                // Scale is reset after parenting so the portrait is not scaled by the parent.
                thisPortrait.transform.localScale = Vector3.one;

                // This searches the whole portrait hierarchy by name. If nothing is found, the
                // slot stays null and Update skips it.
                Transform deadObject = thisPortrait.transform.FindChildRecursively("Death");

                if (deadObject != null)
                {
                    deadGraphics[i] = deadObject.gameObject;
                }
            }
        }
    }
}
