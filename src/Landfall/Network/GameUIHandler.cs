/*
 * Drives the in-match HUD for a network game. Awake registers this object with ClientGameHandler,
 * caches the text components and the game mode from the PhotonServerHandler, and subscribes to
 * server events. After that, text is rewritten, panels toggled and weapon icons spawned as those
 * events and the public methods are called. Awake must come first because Start,
 * DisableUnwantedObjects, InitTexts and the callbacks all read the cached components and mode. The
 * game mode decides which callbacks are registered: battle royale tracks players alive, while team
 * modes show a ranked kill table and lives left.
 */
using TABGPhoton.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Landfall.Network
{
    public class GameUIHandler : MonoBehaviour
    {
        #region UI Object References

        [SerializeField]
        GameObject m_CountdownObject;
        [SerializeField]
        GameObject m_CustomTextObject;
        [SerializeField]
        GameObject m_PlayersAliveObject;
        [SerializeField]
        GameObject m_EndGameObject;
        [SerializeField]
        GameObject m_KillObject;
        /// <summary>
        /// Kept hidden: Update switches it off on any frame it is found active.
        /// </summary>
        [SerializeField]
        GameObject m_Dot;
        /// <summary>
        /// Parent of the weapon icons; UpdateWeaponUI clears its children and spawns them again on
        /// each call.
        /// </summary>
        [SerializeField]
        private GameObject m_Weapons;
        /// <summary>
        /// Prefab cloned once for each occupied weapon slot; it must carry a UIWeapon component.
        /// </summary>
        [SerializeField]
        private GameObject m_UIWeapon;
        [SerializeField]
        GameObject m_ConnectionProblemObject;
        [SerializeField]
        GameObject m_SpectatorTextObject;
        [SerializeField]
        GameObject m_RingProgressTextObject;
        [SerializeField]
        GameObject m_BrawlUIObject;
        [SerializeField]
        GameObject m_InGameHUD;

        [SerializeField]
        TextMeshProUGUI m_KillsText;

        [SerializeField]
        TextMeshProUGUI m_AmmoText;

        [SerializeField]
        TextMeshProUGUI m_AmmoSeparator;

        [SerializeField]
        TextMeshProUGUI m_MoreAmmoText;
        [SerializeField]
        TextMeshProUGUI m_FireModeText;

        /// <summary>
        /// Ammo texts for the weapon that is not selected while dual wielding (the other of slots
        /// 02 and 03).
        /// </summary>
        [SerializeField]
        TextMeshProUGUI m_Weapon01AmmoText;

        [SerializeField]
        TextMeshProUGUI m_Weapon01AmmoSeparator;

        [SerializeField]
        TextMeshProUGUI m_Weapon01MoreAmmoText;

        /// <summary>
        /// Ammo texts for the selected weapon while dual wielding.
        /// </summary>
        [SerializeField]
        TextMeshProUGUI m_Weapon02AmmoText;

        [SerializeField]
        TextMeshProUGUI m_Weapon02AmmoSeparator;

        [SerializeField]
        TextMeshProUGUI m_Weapon02MoreAmmoText;

        #region Brawl
        /// <summary>
        /// Brawl-only texts; DisableUnwantedObjects hides them in battle royale and in non-network
        /// matches.
        /// </summary>
        [SerializeField]
        TextMeshProUGUI m_PromptText;
        [SerializeField]
        TextMeshProUGUI m_LivesLeftText;
        [SerializeField]
        TextMeshProUGUI m_TeamKillsText;
        #endregion
        // Cached Components
        CameraMovement m_PlayerCameraMovement;

        // Text Mesh Components
        GameMode m_CurrentGameMode;
        /// <summary>
        /// Filled from the serialized objects in InitReferences; they stay null when Awake returns
        /// early for a non-network match.
        /// </summary>
        TextMeshProUGUI m_CountdownText;
        TextMeshProUGUI m_CustomText;
        TextMeshProUGUI m_PlayersAliveText;
        TextMeshProUGUI m_EndQuoteText;
        TextMeshProUGUI m_KilledPlayerText;
        TextMeshProUGUI m_TotalKillsText;
        TextMeshProUGUI m_PlacementText;
        TextMeshProUGUI m_SpectatorText;

        KillFeedUI m_KillFeed;

        PhotonServerHandler m_ServerHandler;

        #endregion
        /// <summary>
        /// In a non-network match every mode-specific widget is hidden with force, and no
        /// references or server callbacks are set up.
        /// </summary>
        private void Awake()
        {
            if (!PhotonServerConnector.IsNetworkMatch)
            {
                //disabling objects
                DisableUnwantedObjects(true);
                return;
            }
            InitReferences();
            InitActions();
        }
        /// <summary>
        /// Runs after Awake, so m_CurrentGameMode is already set when DisableUnwantedObjects and
        /// InitTexts branch on it. Player.localPlayer must exist by this point for the camera
        /// lookup.
        /// </summary>
        private void Start()
        {
            m_PlayerCameraMovement = Player.localPlayer.GetComponentInChildren<CameraMovement>();

            InitTexts();

            DisableUnwantedObjects();
        }
        private void Update()
        {
            // Checked every frame, so the dot is switched off even if something else turns it on.
            if (m_Dot.activeSelf)
                m_Dot.SetActive(false);
        }
        void InitReferences()
        {
            ClientGameHandler.AssignGameUIHandler(this);

            m_CountdownText = m_CountdownObject.GetComponent<TextMeshProUGUI>();

            m_PlayersAliveText = m_PlayersAliveObject.GetComponent<TextMeshProUGUI>();

            m_SpectatorText = m_SpectatorTextObject.GetComponent<TextMeshProUGUI>();

            // Find needs children named exactly PlacementText, PlayerName and TotalKills. If a
            // child is missing, Find returns null and the GetComponent call throws.
            m_PlacementText = m_EndGameObject.transform.Find("PlacementText").GetComponent<TextMeshProUGUI>();

            m_KilledPlayerText = m_KillObject.transform.Find("PlayerName").GetComponent<TextMeshProUGUI>();

            m_TotalKillsText = m_KillObject.transform.Find("TotalKills").GetComponent<TextMeshProUGUI>();

            m_KillFeed = GetComponentInChildren<KillFeedUI>();

            m_CustomText = m_CustomTextObject.GetComponent<TextMeshProUGUI>();

            m_ServerHandler = FindObjectOfType<PhotonServerHandler>();

            // Cached once here; ShowPlacement reads CurrentGameMode from the handler again instead
            // of using this copy.
            m_CurrentGameMode = m_ServerHandler.CurrentGameMode;
        }
        void InitActions()
        {
            // Decides which server events feed this HUD. Battle royale shows a count of players
            // alive, while the team modes show a team kill ranking.
            switch (m_CurrentGameMode)
            {
                case GameMode.BattleRoyale:
                    m_ServerHandler.AddOnPlayersUpdatedAction(OnUpdatePlayersAlive);
                    m_ServerHandler.AddOnKillFeedChangedAction(m_KillFeed.AddFeedObject);
                    m_ServerHandler.AddOnGlobalFeedChangedAction(m_KillFeed.AddFeedObject);
                    break;
                // Brawl, Test and Bomb fall through to the same team subscriptions.
                case GameMode.Brawl:
                case GameMode.Test:
                case GameMode.Bomb:
                    m_ServerHandler.AddOnTeamsUpdatedAction(OnUpdateTeamsAlive);

                    m_ServerHandler.AddOnTeamScoresChanged(OnTeamScoresChanged);

                    m_ServerHandler.AddOnKillFeedChangedAction(m_KillFeed.AddFeedObject);
                    m_ServerHandler.AddOnGlobalFeedChangedAction(m_KillFeed.AddFeedObject);
                    break;
                // Deception gets no mode-specific subscriptions, only the three shared ones below.
                case GameMode.Deception:
                    break;

                default:
                    break;

            }
            // Placement, kill and spectator events are subscribed in every mode.
            m_ServerHandler.AddOnPlacementGiven(ShowPlacement);
            m_ServerHandler.AddOnKillEvent(OnKill);
            m_ServerHandler.AddOnSpectatorChangedAction(OnSpectatorChanged);
        }


        /// <summary>
        /// With force set, both the Brawl widgets and the ring progress text are hidden whatever
        /// the mode. Without it, battle royale hides the Brawl widgets and Brawl hides the ring
        /// progress text.
        /// </summary>
        void DisableUnwantedObjects(bool force = false)
        {
            // The spectator label starts hidden until OnSpectatorChanged reports a player.
            m_SpectatorTextObject.SetActive(false);
            if (m_CurrentGameMode == GameMode.BattleRoyale || (force))
            {
                m_TeamKillsText.gameObject.SetActive(false);
                m_LivesLeftText.gameObject.SetActive(false);
                m_PromptText.gameObject.SetActive(false);
                m_BrawlUIObject.SetActive(false);
            }
            if (m_CurrentGameMode == GameMode.Brawl || (force))
            {
                m_RingProgressTextObject.SetActive(false);
            }
        }
        void InitTexts()
        {
            // Only Brawl has starting texts to set; other modes leave them as they are.
            if (m_CurrentGameMode == GameMode.Brawl)
            {
                // The C# literal "\\" is one backslash, so a KillsToWin of 10 shows "Kills: 0\10".
                m_TeamKillsText.text = "Kills: " + 0 + "\\" + m_ServerHandler.GetTeamStandings().KillsToWin;
                m_TeamKillsText.gameObject.SetActive(false);
                m_PromptText.text = string.Empty;

                // A LivesLeft of int.MaxValue gets an empty label instead of a number.
                if(m_ServerHandler.GetLocalTeam().LivesLeft == int.MaxValue)
                {
                    m_LivesLeftText.text = string.Empty;
                }
                else
                {
                    m_LivesLeftText.text = "Lives Left: " + m_ServerHandler.GetLocalTeam().LivesLeft;

                }
                m_PromptText.text = string.Empty;
            }
        }

        #region Counter

        public void OnWaitingForPlayers()
        {
            m_CountdownText.text = "WAITING FOR PLAYERS";

            // Checking activeInHierarchy avoids calling SetActive on every update while the
            // countdown is already showing.
            if (!m_CountdownObject.activeInHierarchy) m_CountdownObject.SetActive(true);
        }

        public void OnShowRoomCode()
        {
            // The room code comes from the Photon room's custom properties, and the cast expects a
            // string value under that key.
            string roomCode = (string)PhotonServerConnector.Client.CurrentRoom.CustomProperties[TABGKeys.ROOM_CODE_KEY];

            Debug.LogError("ROOM CODE: " + roomCode);
            m_CountdownText.text = "ROOM CODE: " + roomCode;

            if (!m_CountdownObject.activeInHierarchy)
                m_CountdownObject.SetActive(true);
        }

        public void OnCountdownTick(float tick)
        {
            // Clamp turns negative ticks into 0 and the int cast truncates, so 4.7 shows "GAME
            // STARTS IN 4" and -0.3 shows 0.
            m_CountdownText.text = "GAME STARTS IN " + (int)Mathf.Clamp(tick, 0, tick);

            if (!m_CountdownObject.activeInHierarchy) m_CountdownObject.SetActive(true);
        }
        public void OnCountdownStop()
        {
            m_CountdownObject.SetActive(false);
        }
        public void OnCountdownStart(float tick)
        {
            m_CountdownText.text = "GAME STARTS IN " + (int)Mathf.Clamp(tick, 0, tick);

            m_CountdownObject.SetActive(true);
        }






        #endregion



        void OnUpdatePlayersAlive()
        {
            // Used in battle royale and by ResetUI; writes a plain count such as "12 ALIVE".
            int playersAlive = m_ServerHandler.GetPlayersAlive();

            m_PlayersAliveText.text = playersAlive + " ALIVE";
        }
        void OnUpdateTeamsAlive()
        {
            UpdateKillsForTeams();
        }
        void OnSpectatorChanged()
        {
            // A null spectating player means spectating ended, so the label is cleared and hidden.
            TABGPlayerClient spectating = m_ServerHandler.SpectatingPlayer;

            if(spectating == null)
            {
                m_SpectatorText.text = string.Empty;
                m_SpectatorTextObject.SetActive(false);
                return;
            }

            string name = spectating.PlayerName.ToUpper();

            m_SpectatorText.text = "SPECTATING PLAYER: " + name;

            m_SpectatorTextObject.SetActive(true);
        }
        /// <summary>
        /// Rebuilds the players-alive text as a ranked list of up to three teams by kills. The
        /// local team is tinted, and it is added as an extra line when it ranks below the listed
        /// teams.
        /// </summary>
        void UpdateKillsForTeams()
        {
            TeamWrapper localTeam = m_ServerHandler.GetLocalTeam();

            TeamStandings standings = m_ServerHandler.GetTeamStandings();

            // Cleared first because the lines below are appended with +=.
            m_PlayersAliveText.text = string.Empty;

            int playerIndex;
            // playerIndex is compared against the 1-based list position, so it acts as the local
            // team's rank.
            var topTeams = standings.GetTopTeams(3, localTeam.TeamIndex, out playerIndex);

            int index = 1;
            string result;
            foreach (var item in topTeams)
            {
                // The first entry with 7 kills becomes "#1 : 7 Kills" followed by a newline.
                result = "#" + index + " : " + item.Kills.ToString() + " Kills\n";

                if (index == playerIndex)
                {
                    m_PlayersAliveText.text += "<color=#FF7474C8>" + result + "</color>";
                }
                else
                {
                    m_PlayersAliveText.text += result;
                }
                index++;
            }

            // After the loop index is one past the last listed rank. For example, with three teams
            // listed index is 4, so a local rank of 5 appends a tinted "#5 : N Kills" line.
            if (playerIndex >= index)
            {
                result = "#" + playerIndex + " : " + localTeam.Kills.ToString() + " Kills";

                m_PlayersAliveText.text += "<color=#FF7474C8> " + result + " </color>";

            }
        }
        /// <summary>
        /// The kill table is refreshed on every score change, but the lives label only when lives
        /// are counted.
        /// </summary>
        private void OnTeamScoresChanged()
        {
            TeamWrapper localTeam = m_ServerHandler.GetLocalTeam();

            UpdateKillsForTeams();
            // int.MaxValue leaves the lives label as it is, matching how InitTexts blanks it.
            if (localTeam.LivesLeft == int.MaxValue) return;
            m_LivesLeftText.text = "Lives Left: " + localTeam.LivesLeft;

        }
        private void OnKill(string playerText, int totalKills)
        {
            // m_KillObject must carry a KillFeedback component to show the kill popup.
            m_KillObject.GetComponent<KillFeedback>().AddRekt(playerText, totalKills);
            // The total is read from the server handler's local player, not from the totalKills
            // argument.
            UpdateKillText();
        }


        public void HideHUD()
        {
            m_EndGameObject.SetActive(false);
            m_InGameHUD.SetActive(false);
        }

        /// <summary>
        /// Hides the end screen, clears the placement and refreshes the alive count, so it depends
        /// on InitReferences having run.
        /// </summary>
        public void ResetUI()
        {
            m_EndGameObject.SetActive(false);
            m_PlacementText.text = string.Empty;

            OnUpdatePlayersAlive();
        }

        void UpdateKillText()
        {
            int kills = m_ServerHandler.LocalPlayer.NumberOfKills;
            m_KillsText.text = "TOTAL KILLS: " + kills.ToString();
        }

        /// <summary>
        /// indexOfWinner defaults to 255 and is only used in Brawl. The placement text is set in
        /// every mode, as "# 3" for third place.
        /// </summary>
        void ShowPlacement(byte place,byte indexOfWinner = 255)
        {
            // In battle royale the end panel opens only for the winner; other places only get the
            // death lockout screen.
            if(m_ServerHandler.CurrentGameMode == GameMode.BattleRoyale)
            {
                if(place == 1)
                {
                    m_EndGameObject.SetActive(true);
                    InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.Win, 5f);
                }
                else
                {
                    InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.Death, 5f);
                }
            }
            else if(m_ServerHandler.CurrentGameMode == GameMode.Brawl)
            {
                if(place == 1)
                {
                    InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.Win, 5f);
                }
                else
                {
                    // On a Brawl loss the winning team is looked up by indexOfWinner so its name
                    // can be written on the end panel.
                    var winningTeam = m_ServerHandler.GetPlayersInTeam(indexOfWinner);

                    if (winningTeam != null)
                    {
                        string teamName = winningTeam.TeamName;
                        // Takes the first TextMeshProUGUI under the end panel, including inactive
                        // ones, because the panel may still be hidden here.
                        var teamTextComponent = m_EndGameObject.GetComponentInChildren<TextMeshProUGUI>(true);
                        teamTextComponent.text = "TEAM " + teamName + " WINS!";
                    }
                    else
                        Debug.LogError("Cant find winning team, should not happen?");

                    InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.BrawlDefeat, 5f);
                }
                // In Brawl the end panel opens for winners and losers alike, and BrawlEnded is
                // passed the winner index and 10 seconds.
                m_EndGameObject.SetActive(true);

                m_ServerHandler.BrawlEnded(indexOfWinner, 10f);
            }

            m_PlacementText.text = "# " + place;
        }
        void OnQuitClicked()
        {
            m_ServerHandler.Disconnect(false);
        }

        /// <summary>
        /// Recomputes every ammo and fire mode label from the local player's inventory, then
        /// rebuilds the weapon icon row.
        /// </summary>
        public void UpdateWeaponUI()
        {
            // Every label is blanked first, so slots without a gun, or fire modes outside 0 to 2,
            // end up empty.
            m_AmmoText.text = "";
            m_MoreAmmoText.text = "";
            m_FireModeText.text = "";
            m_AmmoSeparator.text = "";

            m_Weapon01AmmoText.text = "";
            m_Weapon01MoreAmmoText.text = "";
            m_Weapon01AmmoSeparator.text = "";

            m_Weapon02AmmoText.text = "";
            m_Weapon02MoreAmmoText.text = "";
            m_Weapon02AmmoSeparator.text = "";

            // With one weapon the main labels show the current slot's magazine ammo, the spare
            // ammo of its type in the inventory, and its fire mode.
            if (Player.localPlayer.m_weaponHandler.isDualWeilding == false)
            {
                Pickup.EquipSlots equipSlot = Player.localPlayer.m_weaponHandler.CurrentWeapon;
                Pickup equipment = Player.localPlayer.m_inventory.GetEquipmentInSlot(equipSlot);

                if (equipment && equipment.Gun)
                {
                    if (equipment.Gun.m_ammoType)
                    {
                        m_AmmoText.text = Player.localPlayer.m_inventory.GetWeaponAmmo(equipSlot).ToString();
                        m_MoreAmmoText.text = Player.localPlayer.m_inventory.HowManyExistsInInventoryOfType(equipment.Gun.m_ammoType.GetComponent<Pickup>().m_itemIndex).ToString();
                        m_AmmoSeparator.text = "|";
                    }
                    else
                    {
                        m_AmmoText.text = "";
                        m_MoreAmmoText.text = "";
                        m_AmmoSeparator.text = "";
                    }
                    // Fire modes 0, 1 and 2 map to SINGLE, BURST and FULL AUTO; any other value
                    // leaves the label blank.
                    switch (Player.localPlayer.m_inventory.GetWeaponFireMode(equipSlot))
                    {
                        case 0:
                            m_FireModeText.text = "SINGLE";
                            break;
                        case 1:
                            m_FireModeText.text = "BURST";
                            break;
                        case 2:
                            m_FireModeText.text = "FULL AUTO";
                            break;
                        default:
                            break;
                    }
                }

            }
            else
            {


                // While dual wielding, the selected weapon goes into the Weapon02 labels and sets
                // the shared fire mode text.
                Pickup.EquipSlots equipSlot = Player.localPlayer.m_weaponHandler.CurrentWeapon;
                Pickup equipment = Player.localPlayer.m_inventory.GetEquipmentInSlot(equipSlot);

                if (equipment && equipment.Gun)
                {
                    if (equipment.Gun.m_ammoType)
                    {
                        m_Weapon02AmmoText.text = Player.localPlayer.m_inventory.GetWeaponAmmo(equipSlot).ToString();
                        m_Weapon02MoreAmmoText.text = Player.localPlayer.m_inventory.HowManyExistsInInventoryOfType(equipment.Gun.m_ammoType.GetComponent<Pickup>().m_itemIndex).ToString();
                        m_Weapon02AmmoSeparator.text = "|";
                    }
                    else
                    {
                        m_Weapon02AmmoText.text = "";
                        m_Weapon02MoreAmmoText.text = "";
                        m_Weapon02AmmoSeparator.text = "";
                    }


                    switch (Player.localPlayer.m_inventory.GetWeaponFireMode(equipSlot))
                    {
                        case 0:
                            m_FireModeText.text = "SINGLE";
                            break;
                        case 1:
                            m_FireModeText.text = "BURST";
                            break;
                        case 2:
                            m_FireModeText.text = "FULL AUTO";
                            break;
                        default:
                            break;
                    }
                }



                // The partner weapon is the other of slots 02 and 03. If slot 03 is selected the
                // partner is 02; any other selection pairs with 03.
                if (equipSlot == Pickup.EquipSlots.WeaponSlot03)
                {
                    equipSlot = Pickup.EquipSlots.WeaponSlot02;
                }
                else
                {
                    equipSlot = Pickup.EquipSlots.WeaponSlot03;
                }

                equipment = Player.localPlayer.m_inventory.GetEquipmentInSlot(equipSlot);

                if (equipment)
                {
                    var x = equipment.Gun;
                    if (x)
                    {
                        if (x.m_ammoType)
                        {
                            m_Weapon01AmmoText.text = Player.localPlayer.m_inventory.GetWeaponAmmo(equipSlot).ToString();
                            m_Weapon01MoreAmmoText.text = Player.localPlayer.m_inventory.HowManyExistsInInventoryOfType(equipment.Gun.m_ammoType.GetComponent<Pickup>().m_itemIndex).ToString();
                            m_Weapon01AmmoSeparator.text = "|";
                        }
                        else
                        {
                            m_Weapon01AmmoText.text = "";
                            m_Weapon01MoreAmmoText.text = "";
                            m_Weapon01AmmoSeparator.text = "";
                        }                        
                    }
                }
            }

            // Icons for slots 01 to 03 are rebuilt from scratch, in slot order, every time the
            // labels change.
            m_Weapons.transform.Clear();
            SpawnWeaponIcon(Pickup.EquipSlots.WeaponSlot01);
            SpawnWeaponIcon(Pickup.EquipSlots.WeaponSlot02);
            SpawnWeaponIcon(Pickup.EquipSlots.WeaponSlot03);


        }

        /// <summary>
        /// Spawns one icon for an occupied slot, flagged as equipped if it is the current slot.
        /// </summary>
        void SpawnWeaponIcon(Pickup.EquipSlots slot)
        {
            Pickup equipment = Player.localPlayer.m_inventory.GetEquipmentInSlot(slot);
            bool equipped = false;

            if (slot == Player.localPlayer.m_weaponHandler.CurrentWeapon)
            {
                equipped = true;
            }
            else if (Player.localPlayer.m_weaponHandler.isDualWeilding)
            {
                if(slot == Pickup.EquipSlots.WeaponSlot02 || slot == Pickup.EquipSlots.WeaponSlot03)
                {
                    equipped = true;
                }
            }
            // An empty slot spawns no icon.
            if (equipment)
            {
                GameObject UIWeapon = Instantiate(m_UIWeapon, m_Weapons.transform);
                UIWeapon.GetComponent<UIWeapon>().Setup(LootDatabase.Instance.GetDataEntry(equipment.m_itemIndex).weaponIcon, equipped);
            }
        }
        public void OnConnectionProblem()
        {
            m_ConnectionProblemObject.SetActive(true);
        }

        public void OnConnectionProblemSolved()
        {
            m_ConnectionProblemObject.SetActive(false);
        }

        public void OnCustomTick(string prefix, float tick)
        {
            // Uses the same clamp and truncation as the countdown, so prefix "RING " and tick 9.8
            // show "RING 9".
            m_CustomText.text = prefix + (int)Mathf.Clamp(tick, 0, tick);

            m_CustomTextObject.SetActive(true);
        }
        public void ShowCustomText(string textToShow, float timeToShow)
        {
            m_CustomText.text = textToShow;
            if (!m_CustomTextObject.activeInHierarchy)
                m_CustomTextObject.SetActive(true);

            // Cancelling first restarts the timer, so an earlier pending clear cannot cut a new
            // message short.
            CancelInvoke(nameof(ClearCustomText));
            Invoke(nameof(ClearCustomText), timeToShow);
        }
        public void ClearCustomText()
        {
            m_CustomText.text = string.Empty;
            m_CustomTextObject.SetActive(false);
        }
    }
}
