/*
 * Fills one scoreboard row with a player's name and kills/deaths. Populate sets up the row's Image
 * on first use, then tints the row grey for the local player and restores the original colour
 * otherwise. Because the original colour is saved once, a reused row can switch between local and
 * remote correctly.
 */
using TABGPhoton.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.Network
{
    public class PlayerStandingScoreboardHandler : MonoBehaviour
    {
        string m_LocalColorHEX = "#B2B2B2FF";
        [SerializeField]
        TextMeshProUGUI m_PlayerNameText;
        [SerializeField]
        TextMeshProUGUI m_PlayerStatsText;

        Image m_Image;

        TABGPlayerClient m_Player;
        Color m_OGColor;
        bool m_Local;
        bool m_Inited;

        private const string BLANK_SPACE = "               ";

        private void Init()
        {
            m_Image = GetComponent<Image>();

            // Saved once with alpha forced to 1, so non-local rows are always drawn opaque.
            m_OGColor = m_Image.color;
            m_OGColor.a = 1;

            m_Inited = true;
        }
        public void Populate(TABGPlayerClient client, TABGPlayerClient localPlayer)
        {
            if (!m_Inited) Init();
            m_Player = client;

            // Players are matched by PlayerIndex, not by reference.
            if(m_Player.PlayerIndex == localPlayer.PlayerIndex )
            {
                m_Local = true;
            }
            else
            {
                m_Local = false;
            }

            SetPlayerName();
            SetPlayerStats();

        }
        void SetPlayerName()
        {
            m_PlayerNameText.text = m_Player.PlayerName;

            if (m_Local)
            {
                Color col = new Color();

                // The parsed grey also gets alpha 1, so the hex's own alpha does not matter.
                ColorUtility.TryParseHtmlString(m_LocalColorHEX, out col);
                col.a = 1;
                m_Image.color = col;
            }
            else
            {
                m_Image.color = m_OGColor;
            }
        }
        void SetPlayerStats()
        {
            // A fixed run of spaces separates the two stats, as in "KILLS: 3" spaces "DEATHS: 1".
            m_PlayerStatsText.text = "KILLS: " + m_Player.NumberOfKills +
                BLANK_SPACE +
                "DEATHS: " + m_Player.NumberOfDeaths;
        }


    }

}
