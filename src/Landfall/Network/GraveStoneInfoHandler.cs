/*
 * Sets the three text labels of a gravestone display.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class GraveStoneInfoHandler : MonoBehaviour
    {
        [SerializeField] private TMPro.TextMeshPro m_PlayerNameText;
        [SerializeField] private TMPro.TextMeshPro m_PlayerDeathPhraseText;
        [SerializeField] private TMPro.TextMeshPro m_PlayerStatsText;

        /// <summary>
        /// Each argument is assigned to its serialized TextMeshPro label.
        /// </summary>
        public void Init(string playerName, string deathPhrase,  string statsText)
        {
            m_PlayerNameText.text = playerName;
            m_PlayerDeathPhraseText.text = deathPhrase;
            m_PlayerStatsText.text = statsText;
        }
    }
}
