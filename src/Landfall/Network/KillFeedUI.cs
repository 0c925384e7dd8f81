/*
 * Builds kill feed entries. Each kill is cloned from a template object under the same parent and
 * filled with both player names, the death sprite and colours. Start caches the local player from
 * the PhotonServerHandler, and AddFeedObject reads it for every kill. The text-only overloads just
 * log their line and show nothing. In the editor, the H key spawns a test entry.
 */
using TABGPhoton.Common;
using UnityEngine;

namespace Landfall.Network
{
    public class KillFeedUI : MonoBehaviour
    {
        public GameObject sourceItem;
        public Sprite downSprite;
        public Sprite deadSprite;
        public Sprite cleanseSprite;
        public Sprite curseSprite;
        public Sprite blessingSprite;
        public Color selfColor;
        public Color friendlyColor;
        public Color enemyColor;
        public Color curseColor;
        public Color commonColor;
        public Color rareColor;
        public Color epicColor;
        public Color legendaryColor;
        public Color theForgottenOneColor;

        private TMPro.TextMeshProUGUI m_Text;

        private TABGPlayerClient m_LocalPlayer;

        private void Awake()
        {
        }

        void Update()
        {
            // Editor-only test hook: spawns a dummy entry so the layout can be checked without a
            // match.
            if (Input.GetKeyDown(KeyCode.H) && Application.isEditor)
            {
                GameObject item = Instantiate(sourceItem, sourceItem.transform.position, sourceItem.transform.rotation, sourceItem.transform.parent);
                item.GetComponent<KillFeedItem>().AddItem("TestAttacker", "TestVictim", deadSprite, selfColor, enemyColor);
                item.SetActive(true);
            }
        }

        private void Start()
        {
            // The local player is cached only if a PhotonServerHandler exists; otherwise
            // m_LocalPlayer stays null.
            PhotonServerHandler server = FindObjectOfType<PhotonServerHandler>();

            if (server)
            {
                m_LocalPlayer = server.LocalPlayer;
            }
        }
        /// <summary>
        /// Kills with a missing attacker or victim are dropped without an entry.
        /// </summary>
        public void AddFeedObject(TABGPlayerClient attacker, TABGPlayerClient victim, int w)
        {

            if (attacker == null || victim == null) return;

            string attackerName = "";
            string victimName = "";

            attackerName = attacker.PlayerName;
            victimName = victim.PlayerName;

            // Configure the colors

            Color attackerColor;
            // Every branch takes the player's own Colour, so the entry's colours come from the
            // player data.
            if (attacker.PlayerIndex == m_LocalPlayer.PlayerIndex)
                attackerColor = attacker.Colour;
            else if (attacker.GroupIndex == m_LocalPlayer.GroupIndex)
                attackerColor = attacker.Colour;
            else
                attackerColor = attacker.Colour;

            Color victimColor;
            if (victim.PlayerIndex == m_LocalPlayer.PlayerIndex)
                victimColor = victim.Colour;
            else if (victim.GroupIndex == m_LocalPlayer.GroupIndex)
                victimColor = victim.Colour;
            else
                victimColor = victim.Colour;

            // Each entry is a clone of sourceItem at the same position and parent, then activated,
            // so the template itself stays as it is.
            GameObject item = Instantiate(sourceItem, sourceItem.transform.position, sourceItem.transform.rotation, sourceItem.transform.parent);
            item.SetActive(true);
            item.GetComponent<KillFeedItem>().AddItem(attackerName, victimName, deadSprite, attackerColor, victimColor);

        }

        public void AddFeedObject(string textLine, int type)
        {
            Debug.Log("Adding killfeedObject: " + textLine);
        }
        public void AddFeedObject(string textLine)
        {
            Debug.Log("Adding killfeedObject: " + textLine);
        }


    }
}
