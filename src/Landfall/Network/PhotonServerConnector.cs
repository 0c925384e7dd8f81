/*
 * Runs the online main menu: it keeps a table from region names to server addresses, builds a
 * Photon load-balancing client for the chosen region, and feeds Steam lobby, Steam ticket, PlayFab
 * login and matchmaking state into the menu's buttons and dropdowns. Awake and Start wire the
 * listeners, restore the saved match mode and region from PlayerPrefs, and reattach a Steam lobby
 * kept in a static field across menu reloads. Picking a region calls TryConnect, which tears down
 * any earlier client and starts a new one, and Update calls Client.Run every frame. Once a room is
 * joined, RequestInit packs the player's identity, gear and Steam ticket into a binary blob and
 * sends it as a custom operation. HandlePlayerRoomInit then reads the assigned indices and loads
 * the scene for the room's game mode, while timeouts and failures loop back through
 * RetryMatchmaking up to a fixed number of attempts.
 */
#pragma warning disable 618
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using PlayFab;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon.LoadBalancing;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading;
using Landfall.StockMarket;

namespace Landfall.Network
{
    /// <summary>
    /// Awake overwrites the static Instance on every menu load. State that has to outlive a scene
    /// (lobby, ticket, settings, exclusions, blacklist) is held in static fields, not on the
    /// instance.
    /// </summary>
    public class PhotonServerConnector : MonoBehaviour
    {

        #region IP Handling

        /// <summary>
        /// Fallback table, used only when PlayFab title data has no IP list. OnIPListRecieved then
        /// points _regionIPDic at this very object, so the dropdown offers just this one region.
        /// </summary>
        private static Dictionary<string, string> _regionIPDicBACKUP = new Dictionary<string, string>
        {
            {Region.Test.ToString(), "203.0.113.10"},
        };

        /// <summary>
        /// Live region-name to address table. It starts empty and is filled by OnIPListRecieved.
        /// Being static, it keeps its entries across menu reloads, which is why InitReferences
        /// builds the region dropdown straight away only when it is non-empty. Its enumeration
        /// order defines the dropdown indices that RegionSwitch and PingRoutine rely on.
        /// </summary>
        private static Dictionary<string, string> _regionIPDic = new Dictionary<string, string>();

        public static string GetRegionIP(String region)
        {
            // An unknown region logs an error and yields null instead of throwing. TryConnect,
            // through CurrentIP, passes whatever comes back, null included, to the new client.
            if (!_regionIPDic.ContainsKey(region))
            {
                Debug.LogError("Region: " + region + " Is not setup!");
                return null;
            }

            return _regionIPDic[region];
        }

        #endregion

        #region Steam Ticket Handling

        /// <summary>
        /// Static so the lobby outlives this component when the menu scene reloads. Awake
        /// reattaches it with AssignNewServerHandler, and GoOffline is the only place that sets it
        /// back to null.
        /// </summary>
        private static ClientSteamLobby m_SteamLobby = null;

        /// <summary>
        /// Checked in RetryMatchmaking: the counter is raised before the comparison, so the tenth
        /// retry shows the failure message and reloads the menu instead of searching again.
        /// </summary>
        private const int NUMBER_OF_MAX_ATTEMPTS = 10;
        private const int TIMEOUT_AFTER_SECONDS = 10;

        /// <summary>
        /// Created in InitReferences and routes Steam's session-ticket responses to
        /// OnTicketResponse. Holding it in a field keeps the registration alive for the lifetime of
        /// the component.
        /// </summary>
        private Callback<GetAuthSessionTicketResponse_t> m_TicketResponseCallback;

        /// <summary>
        /// Pending tickets from RequestSteamTicket, keyed by Steam's ticket handle, each with the
        /// full 1024-byte buffer Steam wrote into. The buffer is not trimmed to the returned size,
        /// so GetTicket later hex-encodes all 1024 bytes as 2048 characters.
        /// </summary>
        private static Dictionary<uint, byte[]> m_RequestedSteamTickets = new Dictionary<uint, byte[]>();
        private static KeyValuePair<uint, byte[]> m_SteamTicket = new KeyValuePair<uint, byte[]>();
        /// <summary>
        /// Only OnTicketResponse sets this. From then on, every RequestSteamTicket and RequestInit
        /// reuses the cached ticket instead of asking Steam again.
        /// </summary>
        private static bool m_HasTicket = false;


        private static bool m_ShowedModWarning = false;

        #endregion

        #region Rejoin Match

        /// <summary>
        /// Pending wait-then-rejoin coroutine. CheckForRejoin stops any earlier one before starting
        /// another, so only one delayed JoinRoom can fire.
        /// </summary>
        private Coroutine m_WaitingCoroutine = null;


        /// <summary>
        /// True once the player accepts rejoining the last room. RequestInit then sends it and
        /// prefers the stored login key. SearchForMatch clears it, and CheckRejoiningFailed reports
        /// it and clears it.
        /// </summary>
        private bool m_Rejoining;



        #endregion


        #region Connection Logic

        /// <summary>
        /// Single timeout coroutine started by RequestInit through StartTimeOutHook. OnJoinedRoom
        /// cancels it; if it expires, TimeOut restarts matchmaking.
        /// </summary>
        private Coroutine m_TimeOutHook;

        /// <summary>
        /// Set only by ConnectedToRegion and cleared by ResetPlayersOnline. It gates the start
        /// button, SteamConnected and the wait inside CheckForRejoin.
        /// </summary>
        private bool m_Connected;
        /// <summary>
        /// Static, so the test-version notice in Start appears once per application run, not on
        /// every return to the menu.
        /// </summary>
        public static bool SHOWED_TEST
        {
            get;
            private set;
        }
        /// <summary>
        /// Awake sets this to true on each menu load; GoOffline and SetNetworkMatch are the other
        /// writers.
        /// </summary>
        public static bool IsNetworkMatch
        {
            get;
            private set;
        }
        /// <summary>
        /// Comma-joined gear indices built in OnAddedGear: for example, indices {3, 0, 12} become
        /// "3,0,12", and the same string is pushed to the Steam lobby.
        /// </summary>
        public static string PlayerGearData
        {
            get;
            private set;
        }

        /// <summary>
        /// Start assigns a fixed default first, and CheckForSteam replaces it with the Steam
        /// persona name when Steam is initialized.
        /// </summary>
        public static string PlayerName
        {
            get;
            private set;
        }

        /// <summary>
        /// Written by SetPlayfabID. Start turns null into an empty string because RequestInit reads
        /// its Length and writes it with BinaryWriter.
        /// </summary>
        public static string PlayFabID
        {
            get;
            private set;
        }

        /// <summary>
        /// PlayerIndex and GroupIndex are filled from the first two bytes of the room init event in
        /// HandlePlayerRoomInit, just before the game scene loads.
        /// </summary>
        public static byte PlayerIndex
        {
            get;
            private set;
        }

        public static byte GroupIndex
        {
            get;
            private set;
        }


        /// <summary>
        /// Replaced on every TryConnect, which disconnects the old peer and stops its thread first.
        /// </summary>
        public static PhotonLoadBalancingClient Client
        {
            get;
            private set;
        }

        /// <summary>
        /// Callback waiting for an asynchronous Steam ticket. Only the latest caller of
        /// RequestSteamTicket is kept, and OnTicketResponse invokes it once the ticket arrives.
        /// </summary>
        private Action<string> m_OnConnectAction;
        #endregion

        #region UI

        [SerializeField]
        private Button m_ConnectButton;

        [SerializeField]
        private Button m_ConnectEuropeButton, m_ConnectLocalButton;

        [SerializeField]
        private Button m_StartButton;
        [SerializeField]
        private Button m_LeaveGroupButton;

        [SerializeField]
        private Button m_HostPrivateGameButton;
        [SerializeField]
        private Button m_JoinPrivateGameButton, m_SearchPrivateGameButton;
        [SerializeField]
        private Button m_PrivateGameBackButton;

        [SerializeField]
        private TMP_Dropdown m_RegionDropdown;
        [SerializeField]
        private TMP_Dropdown m_MatchModeDropdown;

        /// <summary>
        /// One-shot suppression flag. SetRegion sets it before changing the dropdown so that the
        /// RegionSwitch call raised by that change returns early without reconnecting. RegionSwitch
        /// clears it on that first call.
        /// </summary>
        private bool m_DontRegionCallback;

        [SerializeField]
        private InputField m_IPAddressField;
        [SerializeField]
        private TMP_InputField m_PrivateGameCodeInput;



        [SerializeField]
        private TextMeshProUGUI m_PlayersInLobbyText;

        [SerializeField]
        private TextMeshProUGUI m_NumberOfPlayersOnRegionText;


        [SerializeField]
        private CharacterGearHandler m_LocalPlayerGear;

        [SerializeField]
        private GameObject m_GameModeSelectorObject;
        [SerializeField]
        private Toggle m_FillUpSquadToggle;


        /// <summary>
        /// The four game-mode buttons are found by name under the selector's "Grid" child in
        /// InitReferences, not assigned in the inspector.
        /// </summary>
        private Button m_BattleRoyaleGameModeButton;
        private Button m_BrawlGameModeButton;
        private Button m_BombGameModeButton;
        private Button m_DeceptionGameModeButton;


        /// <summary>
        /// Looked up with FindObjectOfType, so it is null when the scene has no such handler;
        /// UpdateMatchmakingState checks for that.
        /// </summary>
        private WaitingForMatchmakingUIHandler m_MatchmakingUIHandler;

        #endregion

        private PlayerVisibility m_VisiblePlayers;


        /// <summary>
        /// Static matchmaking choices shared with the client's JoinFirstRoom and CreateRoom. Awake
        /// resets fill-up, match mode and game mode on every menu load, and only the match mode is
        /// then restored from PlayerPrefs.
        /// </summary>
        private static MatchmakingSettings m_MatchmakingSettings;

        private bool m_Inited;
        /// <summary>
        /// Guards StartGame against starting a second search. OnStoppedSearching and
        /// OnConnectionFailed clear it.
        /// </summary>
        private bool m_WaitingForGame;
        /// <summary>
        /// Counts retries made by RetryMatchmaking. It is an instance field, so a menu reload
        /// starts it again at zero.
        /// </summary>
        private int m_NumberOfConnectionAttempts;




        /// <summary>
        /// Static, so exclusions survive menu reloads. ValidateMatchMode adds SOLO when the group
        /// has more than one member, and RefreshMatchModeDropdown leaves excluded modes out of the
        /// options.
        /// </summary>
        private static List<MatchMode> m_ExcludedMatchModes = new List<MatchMode>();

        /// <summary>
        /// Room names that timed out during RetryMatchmaking, passed to every JoinFirstRoom call.
        /// The list only grows, and repeated names can be added.
        /// </summary>
        private static List<string> m_MapBlackList = new List<string>();
        #region Properties


        /// <summary>
        /// Key into _regionIPDic. Awake seeds it with the first Region enum name, which GetRegionIP
        /// resolves only if the table has a key spelled the same way.
        /// </summary>
        private string m_currentRegion;

        /// <summary>
        /// Looked up afresh on each read, so it follows both region changes and replacement of the
        /// whole table.
        /// </summary>
        private string CurrentIP
        {
            get
            {
                return GetRegionIP(m_currentRegion);
            }
        }
        public string CurrentRegion { get { return m_currentRegion; } }

        public MatchMode CurrentMatchMode { get { return m_MatchmakingSettings.MatchMode; } }

        public GameMode CurrentGameMode { get { return m_MatchmakingSettings.GameMode; } }

        public static MenuError MenuError { get; set; }

        #endregion

        #region Connection Keys

        private const string LAST_JOINED_ROOM_KEY = "LastRoom";
        private const string LAST_LOGIN_KEY = "LastLoginKey";
        private const string GRAVE_STONE_KEY = "GraveStoneText";

        public static string GraveStoneText
        {
            get
            {
                // Empty by default. RequestInit counts its length for the buffer size and sends it
                // as the third field.
                return PlayerPrefs.GetString(GRAVE_STONE_KEY, string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(GRAVE_STONE_KEY, value);
            }
        }

        /// <summary>
        /// Name of the room to offer for rejoining. CheckForRejoin clears it once the prompt is
        /// queued, and ShowMenuError appends it to the disconnect message.
        /// </summary>
        public static string LastRoom
        {
            get
            {

                return PlayerPrefs.GetString(LAST_JOINED_ROOM_KEY, string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(LAST_JOINED_ROOM_KEY, value);
            }
        }

        public static ulong LastLoginKey
        {
            get
            {
                // Kept as decimal text because PlayerPrefs has no ulong type, and "0" means no
                // key. ulong.Parse throws FormatException if the stored text is not a number.
                return ulong.Parse(PlayerPrefs.GetString(LAST_LOGIN_KEY, "0"));
            }
            set
            {
                PlayerPrefs.SetString(LAST_LOGIN_KEY, value.ToString());
            }
        }



        #endregion

        /// <summary>
        /// One-shot request: Start fetches PlayFab stats when the client is logged in, and clears
        /// the flag either way.
        /// </summary>
        public static bool RetrieveStats = false;

        /// <summary>
        /// Multicast action invoked once near the end of Start, after PlayerName is settled.
        /// Handlers added after Start has run are never called by this instance.
        /// </summary>
        private Action m_OnNameSetAction;

        public static PhotonServerConnector Instance { get; private set; }

        private void Awake()
        {
            // Awake registers the instance, resets the menu-wide flags and defaults, then builds
            // references and listeners before restoring any lobby.
            Instance = this;

            Application.targetFrameRate = 0;
            IsNetworkMatch = true;
            BossFightHandler.IN_BOSS_FIGHT = false;

            Player.usingInterface = false;

            PlayFabManager.ClearKeyActions();

            // These defaults apply before InitReferences runs LoadSavedMatchMode, so a saved match
            // mode overrides SOLO, but the game mode always starts as Deception.
            m_MatchmakingSettings.FillUpSquad = true;

            m_MatchmakingSettings.MatchMode = MatchMode.SOLO;
            m_MatchmakingSettings.GameMode = GameMode.Deception;

            // Takes the name of the first Region enum value as the starting region key.
            m_currentRegion = ((Region)Enum.GetValues(typeof(Region)).GetValue(0)).ToString();

            // InitReferences must run first, because it looks up the game-mode buttons that
            // InitListeners subscribes to.
            InitReferences();
            InitListeners();

            // A lobby that survived from a previous scene is reactivated, pointed at this
            // instance, and the leave button is shown only when other members are in it.
            if (m_SteamLobby != null)
            {
                m_SteamLobby.IsActive = true;
                m_SteamLobby.AssignNewServerHandler(this);
                m_LeaveGroupButton.gameObject.SetActive(m_SteamLobby.NumberOfMembers > 1);
            }

            // ShowMenuError has to run before CheckForRejoin, which can empty LastRoom, because
            // the disconnect message appends LastRoom as the ID.
            ShowMenuError();
            CheckForRejoin();

            AntiCheatClient.Initialize();
        }

        private void Start()
        {
            PlayerName = "Alex";
            if (string.IsNullOrEmpty(PlayFabID))
            {
                PlayFabID = string.Empty;
            }
            // When Steam is not initialized, this queues a quit message but does not stop the rest
            // of Start.
            CheckForSteam();

            // With no surviving lobby a new one is created and the leave button hidden. Either way
            // the lobby is marked not ready and opened.
            if (m_SteamLobby == null)
            {
                m_SteamLobby = new ClientSteamLobby(this);

                m_LeaveGroupButton.gameObject.SetActive(false);
                m_SteamLobby.ReadyUp(false);
                m_SteamLobby.OpenLobby();
            }
            else
            {
                m_SteamLobby.ReadyUp(false);
                m_SteamLobby.OpenLobby();
            }
            if (RetrieveStats)
            {
                if (PlayFabClientAPI.IsClientLoggedIn())
                {
                    PlayFabManager.GetStats();
                }

                RetrieveStats = false;
            }

            m_OnNameSetAction?.Invoke();

            // The test-version notice is queued only on the first Start of the run.
            if (SHOWED_TEST)
            {
                return;
            }
            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.TEST_VERSION, null);

            SHOWED_TEST = true;
        }

        public static void SetNetworkMatch(bool val)
        {
            IsNetworkMatch = val;
        }

        public void AddOnNameSetAction(Action a)
        {
            m_OnNameSetAction += a;
        }

        public void SetRegion(String region)
        {
            // Enum.Parse throws ArgumentException for an unknown name. The dropdown index used is
            // the enum's numeric value, not a position looked up in _regionIPDic.
            m_DontRegionCallback = true;
            Region r = (Region)Enum.Parse(typeof(Region), region);
            m_RegionDropdown.value = (int)r;
        }

        //Finds the lowest ping and sets that to current region
        public void RefreshRegionIP()
        {
            // m_refreshing stays true until the last PingRoutine finishes, so a refresh started
            // while one is running is ignored.
            if (m_refreshing)
            {
                return;
            }
            m_refreshing = true;
            int regions = _regionIPDic.Count;
            // One slot per table entry. Every ping runs as its own concurrent coroutine and writes
            // only its own slot.
            m_regionPings = new int[regions];
            m_numPingsDone = 0;
            for (int i = 0; i < regions; i++)
            {
                // Dictionary enumeration order matches the order InitRegionDropdown uses, so slot
                // i belongs to dropdown option i.
                string ip = _regionIPDic.ToArray()[i].Value;
                // The loop variable is copied because a lambda that captured i itself would see
                // its final value by the time any ping completes.
                int index = i;
                StartCoroutine(PingRoutine(ip, (time) =>
                {
                    m_regionPings[index] = time;
                }));
            }
        }

        private int[] m_regionPings;
        int m_numPingsDone = 0;
        bool m_refreshing = false;

        /// <summary>
        /// Polls a Unity Ping for up to 10 seconds of unscaled time and reports the result through
        /// the callback. The last coroutine to finish picks the fastest region.
        /// </summary>
        private IEnumerator PingRoutine(string address, Action<int> a)
        {
            Ping pingSender = new Ping(address);

            float currentTime = Time.unscaledTime;


            while (Time.unscaledTime - currentTime < 10.0f && !pingSender.isDone)
            {
                yield return null;
            }

            // A ping that did not finish reports int.MaxValue, so it can never win against a
            // region that answered.
            int time = pingSender.isDone ? pingSender.time : int.MaxValue;

            a(time);

            pingSender.DestroyPing();

            // Shared completion counter. Only the coroutine that brings it up to the array length
            // runs the selection below.
            m_numPingsDone++;

            if (m_numPingsDone >= m_regionPings.Length)
            {
                int lowestPingIndex = 0;
                int lowestPing = int.MaxValue;
                for (int i = 0; i < m_regionPings.Length; i++)
                {
                    // The strict less-than keeps the earlier index on ties: pings {80, 45, 45}
                    // select index 1. If every ping timed out, index 0 stays selected.
                    if (m_regionPings[i] < lowestPing)
                    {
                        lowestPingIndex = i;
                        lowestPing = m_regionPings[i];
                    }
                }

                m_refreshing = false;
                // Changing the value raises onValueChanged, which reaches RegionSwitch only if
                // LoadSavedRegion has subscribed it.
                m_RegionDropdown.value = lowestPingIndex;
            }
        }

        public void SetMatchMode(String matchMode)
        {
            // Enum.Parse throws ArgumentException for a name that is not a MatchMode.
            MatchMode mm = (MatchMode)Enum.Parse(typeof(MatchMode), matchMode);
            SetMatchMode(mm);
        }

        /// <summary>
        /// Searches by displayed text, because excluded modes shift option positions. If the mode
        /// is not listed, index 0 is used. A changed value raises MatchModeSwitch, which saves the
        /// mode and informs the lobby.
        /// </summary>
        private void SetMatchMode(MatchMode m)
        {
            int index = 0;
            List<TMP_Dropdown.OptionData> options = m_MatchModeDropdown.options;

            for (int i = 0; i < options.Count; i++)
            {
                if (options[i].text == m.ToString())
                {
                    index = i;
                    break;
                }
            }

            if (m_MatchModeDropdown.value != index)
            {
                m_MatchModeDropdown.value = index;
            }
        }

        /// <summary>
        /// Records the exclusion once and rebuilds the options right away.
        /// </summary>
        private void ExcludeMatchModeFromDropDown(MatchMode mode)
        {
            if (!m_ExcludedMatchModes.Contains(mode))
            {
                m_ExcludedMatchModes.Add(mode);
            }
            RefreshMatchModeDropdown();

        }

        /// <summary>
        /// Removes the exclusion if present and rebuilds the options right away.
        /// </summary>
        private void IncludeMatchModeFromDropDown(MatchMode mode)
        {
            if (m_ExcludedMatchModes.Contains(mode))
            {
                m_ExcludedMatchModes.Remove(mode);
            }

            RefreshMatchModeDropdown();
        }

        /// <summary>
        /// Rebuilds the options as enum names in declaration order, leaving out excluded modes.
        /// </summary>
        private void RefreshMatchModeDropdown()
        {
            MatchMode[] types = (MatchMode[])Enum.GetValues(typeof(MatchMode));
            List<string> typeStrings = new List<string>();
            foreach (var t in types)
            {
                if (m_ExcludedMatchModes.Contains(t))
                {
                    continue;
                }
                typeStrings.Add(t.ToString());
            }

            m_MatchModeDropdown.ClearOptions();
            m_MatchModeDropdown.AddOptions(typeStrings);

            // If the current mode was just removed, the first remaining option becomes the mode
            // and is saved: with SOLO excluded while selected, the first other enum name takes
            // over.
            if (!typeStrings.Contains(m_MatchmakingSettings.MatchMode.ToString()))
            {
                m_MatchmakingSettings.MatchMode = (MatchMode)Enum.Parse(typeof(MatchMode), m_MatchModeDropdown.options[0].text);
                m_MatchModeDropdown.value = 0;

                Debug.Log("Previuous matchmode is no longer active: Switching to: " + m_MatchmakingSettings.MatchMode.ToString());
                PlayerPrefs.SetString(TABGKeys.MATCHMODE_KEY, m_MatchmakingSettings.MatchMode.ToString());
                PlayerPrefs.Save();
            }


            // Sizes the popup template so it shows every option, treating the Content child's
            // height as one row: rows 30 units high and three options give 90.
            Vector2 s = m_MatchModeDropdown.template.sizeDelta;

            var content = TransformExtensions.FindChildRecursive(m_MatchModeDropdown.template, "Content") as RectTransform;

            s.y = content.sizeDelta.y * typeStrings.Count;
            m_MatchModeDropdown.template.sizeDelta = s;
        }

        public void SetRegionDropdownActive(bool active)
        {
            m_RegionDropdown.interactable = active;
        }

        public void SetMatchModeDropdownActive(bool active)
        {
            m_MatchModeDropdown.interactable = active;
        }

        private void CheckForSteam()
        {
            // A missing Steam session queues a message whose callback quits the application;
            // otherwise the Steam persona name becomes the player name.
            if (!SteamManager.Initialized)
            {
                SteamNotInit();
                return;
            }
            else
            {
                PlayerName = SteamFriends.GetPersonaName();
            }
        }

        private void CheckForVAC()
        {
            // For a VAC-banned account, Application.Quit is passed as the message's callback.
            if (SteamApps.BIsVACBanned())
            {
                Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.VAC_BANNED, Application.Quit);
                return;
            }
        }

        public string GetSteamID()
        {
            return SteamUser.GetSteamID().ToString();
        }

        private string GetTicket()
        {
            // Hex string of the cached ticket, or an empty string when none has arrived, in which
            // case RequestInit sends the empty string.
            if (!m_HasTicket)
            {
                return string.Empty;
            }
            else
            {
                return ByteArrayToString(m_SteamTicket.Value);
            }
        }

        public void CancelTicket(uint ticketHandle)
        {
        }

        public void RequestSteamTicket(Action<string> connectAction, out uint t)
        {
            Debug.Log("Requesting steam ticket: "+Time.frameCount);
            // A cached ticket is handed to the callback synchronously and the out handle is 0.
            // Otherwise Steam is asked for a new session ticket, and the callback fires later from
            // OnTicketResponse.
            if (m_HasTicket)
            {
                string existingTicket = GetTicket();
                connectAction(existingTicket);

                t = 0;
                return;
            }

            int size = 1024;

            byte[] buffer = new byte[size];
            uint tSize;
            uint ticket = SteamUser.GetAuthSessionTicket(buffer, size, out tSize).m_HAuthTicket;

            // Dictionary.Add throws ArgumentException if the same handle is already pending.
            m_RequestedSteamTickets.Add(ticket, buffer);

            m_OnConnectAction = connectAction;

            t = ticket;
        }

        private void SteamNotInit()
        {
            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.STEAM_UNINITIALIZED, Application.Quit);
        }

        private void InitReferences()
        {
            // The callback is registered before anything else here, so no ticket response is
            // missed.
            m_TicketResponseCallback = Callback<GetAuthSessionTicketResponse_t>.Create(OnTicketResponse);

            m_VisiblePlayers = FindObjectOfType<PlayerVisibility>();
            // transform.Find returns null when a child named after the game mode is missing, and
            // the GetComponent call then throws NullReferenceException.
            m_BattleRoyaleGameModeButton = m_GameModeSelectorObject.transform.Find("Grid/" + GameMode.BattleRoyale.ToString()).GetComponent<Button>();
            m_BrawlGameModeButton = m_GameModeSelectorObject.transform.Find("Grid/" + GameMode.Brawl.ToString()).GetComponent<Button>();
            m_BombGameModeButton = m_GameModeSelectorObject.transform.Find("Grid/" + GameMode.Bomb.ToString()).GetComponent<Button>();
            m_DeceptionGameModeButton = m_GameModeSelectorObject.transform.Find("Grid/" + GameMode.Deception.ToString()).GetComponent<Button>();
            m_MatchmakingUIHandler = FindObjectOfType<WaitingForMatchmakingUIHandler>();

       
            // The order is: build the match-mode options, apply the saved choice, then correct it
            // for the current group size.
            InitMatchmodeDropDown();
            LoadSavedMatchMode();
            ValidateMatchMode();


            // The region UI is built here only when the static table already has entries from an
            // earlier load; otherwise it waits for the IP_REFRESH key action.
            if (_regionIPDic.Count != 0)
            {
                InitRegionDropdown();
                LoadSavedRegion();
                RegionSwitch(m_RegionDropdown.value);
                PlayFabManager.GetIpData();
            }


            LoginPlayfab();

            // Removing before adding keeps a single OnIPListRecieved handler for this key across
            // repeated menu loads.
            PlayFabManager.RemoveKeyAction(PlayfabKeys.IP_REFRESH);
            PlayFabManager.AddKeyAction(PlayfabKeys.IP_REFRESH, OnIPListRecieved);

        }

        private void LoginPlayfab()
        {
            // Logs in only when Steam is running and no PlayFab ID is known yet, so a later menu
            // load skips the login.
            if (SteamManager.Initialized && string.IsNullOrEmpty(PlayFabID))
            {
                PlayFabManager.LoginWithSteam(GetSteamAuthTicket());
            }
        }

        /// <summary>
        /// Requests a separate session ticket, trims the buffer to the size Steam reports and
        /// hex-encodes it, so a 240-byte ticket becomes 480 lowercase hex characters. Steam's
        /// response for this handle also reaches OnTicketResponse, but it is not in
        /// m_RequestedSteamTickets there.
        /// </summary>
        private string GetSteamAuthTicket()
        {
            byte[] ticket = new byte[1024];
            uint ticketSize;
            SteamUser.GetAuthSessionTicket(ticket, ticket.Length, out ticketSize);
            Array.Resize(ref ticket, (int)ticketSize);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in ticket)
            {
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses PlayFab title data of the form "Name=host,Name=host". For example,
        /// "North=hostA,South=hostB" gives two entries in that order. It then rebuilds the
        /// dropdown, restores the saved region and connects.
        /// </summary>
        private void OnIPListRecieved()
        {
            string ipStrings = PlayFabManager.GetTitleDataKey(PlayfabKeys.IP_REFRESH);

            if (ipStrings == null)
            {
                Debug.LogError("No IP list is gotten, setting backup ips...");
                // The backup dictionary object itself becomes the live table, not a copy of it.
                _regionIPDic = _regionIPDicBACKUP;

                InitRegionDropdown();
                LoadSavedRegion();
                RegionSwitch(m_RegionDropdown.value);

                return;
            }

            // A fresh dictionary replaces the old one, so regions missing from the new list
            // disappear.
            _regionIPDic = new Dictionary<string, string>();

            string[] ips = ipStrings.Split(',');

            foreach (var f in ips)
            {
                // An entry without "=" makes ip[1] throw IndexOutOfRangeException, and a repeated
                // region name makes Add throw ArgumentException.
                string[] ip = f.Split('=');
                string region = ip[0];
                string actualIP = ip[1];
                Debug.Log("Adding ip: " + region + " : " + actualIP);
                _regionIPDic.Add(region, actualIP);
            }

            InitRegionDropdown();
            LoadSavedRegion();
            RegionSwitch(m_RegionDropdown.value);
        }

        private void InitRegionDropdown()
        {

            List<string> optionStrings = new List<string>();
            // Options follow the dictionary's enumeration order, the same order RegionSwitch and
            // PingRoutine index into.
            foreach (KeyValuePair<string, string> p in _regionIPDic)
            {
                optionStrings.Add(p.Key.ToString());
            }
            m_RegionDropdown.ClearOptions();
            m_RegionDropdown.AddOptions(optionStrings);
            Vector2 s = m_RegionDropdown.template.sizeDelta;

            var content = TransformExtensions.FindChildRecursive(m_RegionDropdown.template, "Content") as RectTransform;

            s.y = content.sizeDelta.y * optionStrings.Count;
            m_RegionDropdown.template.sizeDelta = s;
            // With a single region there is nothing to choose, so the selector is hidden.
            if (optionStrings.Count == 1)
            {
                m_RegionDropdown.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Lists every match mode and subscribes MatchModeSwitch, then RefreshMatchModeDropdown
        /// replaces the list and its sizing with the version that leaves out exclusions.
        /// </summary>
        private void InitMatchmodeDropDown()
        {
            string[] types = Enum.GetNames(typeof(MatchMode));
            m_MatchModeDropdown.ClearOptions();
            m_MatchModeDropdown.AddOptions(new List<string>(types));
            m_MatchModeDropdown.onValueChanged.AddListener(MatchModeSwitch);
            Vector2 s = m_MatchModeDropdown.template.sizeDelta;

            var content = TransformExtensions.FindChildRecursive(m_MatchModeDropdown.template, "Content") as RectTransform;

            s.y = content.sizeDelta.y * types.Length;
            m_MatchModeDropdown.template.sizeDelta = s;

            RefreshMatchModeDropdown();
        }

        private void CheckForRejoin()
        {
            // Copies the room name into a local first, because LastRoom is cleared below before
            // any of the three callbacks can run.
            if (string.IsNullOrEmpty(LastRoom))
            {
                return;
            }
            string room = LastRoom;
            if (NotificationHandler.Instance != null)
            {
#pragma warning disable 618
                // The first callback joins as soon as the connection is up, the second joins at
                // once, and the third drops the rejoin and forgets the room.
                NotificationHandler.Instance.RejoinLastMatch(() =>
                {
                    m_Rejoining = true;

                    if (!m_Connected)
                    {
                        if (m_WaitingCoroutine != null)
                        {
                            StopCoroutine(m_WaitingCoroutine);
                        }
                        // WaitForThen runs its action even when it times out, so JoinRoom is
                        // attempted after 10 seconds whether or not the client has connected.
                        m_WaitingCoroutine = StartCoroutine(WaitForThen(IsConnected, () => { Client.JoinRoom(room); }));
                        return;
                    }

                    Client.JoinRoom(room);

                }
                    , () =>
                    {
                        Client.JoinRoom(room);
                    }
                    , () =>
                {
                    m_Rejoining = false;
                    LastRoom = string.Empty;
                });
#pragma warning restore 618
                // Clearing here means the rejoin prompt is offered only once per stored room.
                LastRoom = string.Empty;
            }

        }

        private void ShowMenuError()
        {
            // One-shot: a pending disconnect error is shown with the last room name, then reset to
            // None.
            if (MenuError == global::MenuError.Disconnect)
            {
                Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.DISCONNECTED_BY_SERVER + "\n ID: " + LastRoom, null);
            }
            MenuError = global::MenuError.None;
        }

        /// <summary>
        /// Real-time delay, unaffected by Time.timeScale, before running the action once.
        /// </summary>
        private IEnumerator WaitUntilThen(Action p, float t = 10.0f)
        {
            yield return new WaitForSecondsRealtime(t);
            p();
        }

        /// <summary>
        /// Checks the condition once per frame and runs the action when it turns true or when t
        /// seconds of unscaled time have passed, whichever comes first.
        /// </summary>
        private IEnumerator WaitForThen(Func<bool> func, Action p, float t = 10.0f)
        {
            float timeNow = Time.unscaledTime;

            while (!func() && Time.unscaledTime < timeNow + t)
            {
                yield return null;
            }
            Debug.Log("Waited for isconnected! Doing stuff");
            p();
        }

        private bool IsConnected()
        {
            return m_Connected;
        }

        public void LoadSavedMatchMode()
        {
            // Matches the saved text against the enum names. The match position i is used both as
            // the enum value and as the dropdown index. A missing or unknown saved value leaves
            // the settings unchanged.
            string[] types = Enum.GetNames(typeof(MatchMode));
            if (PlayerPrefs.HasKey(TABGKeys.MATCHMODE_KEY))
            {
                string value = PlayerPrefs.GetString(TABGKeys.MATCHMODE_KEY);
                Debug.Log("Has saved matchmode: " + value);
                for (int i = 0; i < types.Length; i++)
                {
                    if (types[i] == value)
                    {
                        m_MatchmakingSettings.MatchMode = (MatchMode)i;
                        m_MatchModeDropdown.value = i;
                        m_MatchModeDropdown.RefreshShownValue();
                        break;
                    }
                }
            }

        }

        public void LoadSavedRegion()
        {

            // On the very first run, pinging every region takes the place of reading a saved
            // region, and the key is set so this happens only once per install. This path returns
            // before subscribing RegionSwitch.
            if (!PlayerPrefs.HasKey(TABGKeys.AUTO_REGION_KEY))
            {
                RefreshRegionIP(); //Search for best region
                PlayerPrefs.SetInt(TABGKeys.AUTO_REGION_KEY, 1);
                PlayerPrefs.Save();
                return;
            }

            // Keys in dictionary order, so position i matches dropdown option i.
            string[] types = _regionIPDic.ToList().Select(p => p.Key.ToString()).ToArray();

            if (PlayerPrefs.HasKey(TABGKeys.REGION_KEY))
            {
                string value = PlayerPrefs.GetString(TABGKeys.REGION_KEY);
                for (int i = 0; i < types.Length; i++)
                {
                    if (types[i] == value)
                    {
                        m_RegionDropdown.value = i;
                        break;
                    }
                }
            }
            // Removing before adding keeps RegionSwitch subscribed exactly once, even when this
            // runs again after the IP list is refreshed.
            m_RegionDropdown.onValueChanged.RemoveListener(RegionSwitch);
            m_RegionDropdown.onValueChanged.AddListener(RegionSwitch);


        }

        private void InitListeners()
        {
            m_ConnectButton.onClick.AddListener(() =>
            {
                TryConnect();
            });

            m_ConnectEuropeButton.onClick.AddListener(() =>
            {
                m_IPAddressField.text = "192.168.1.6";
                TryConnect();
            });

            m_ConnectLocalButton.onClick.AddListener(() =>
            {
                m_IPAddressField.text = "192.168.1.6";
                TryConnect();
            });

            // Each game-mode button stores its mode, asks the Steam lobby to start when Steam is
            // running, closes the selector and flips the ready image.
            m_BattleRoyaleGameModeButton.onClick.AddListener(() =>
            {
                Debug.Log("Clicked BattleRoyale Game Mode!");
                m_MatchmakingSettings.GameMode = GameMode.BattleRoyale;
                if(SteamManager.Initialized)
                {
                    m_SteamLobby.RequestStartGame();
                }
                CloseGameModeSelectorScreen();
                ToggleReadyImage();
            });

            m_BrawlGameModeButton.onClick.AddListener(() =>
            {
                Debug.Log("Clicked Nrawl Game Mode!");
                m_MatchmakingSettings.GameMode = GameMode.Brawl;
                if (SteamManager.Initialized)
                    m_SteamLobby.RequestStartGame();
                CloseGameModeSelectorScreen();
                ToggleReadyImage();
            });

            m_BombGameModeButton.onClick.AddListener(() =>
            {
                Debug.Log("Clicked Bomb Game Mode!");
                m_MatchmakingSettings.GameMode = GameMode.Bomb;
                if (SteamManager.Initialized)
                    m_SteamLobby.RequestStartGame();
                CloseGameModeSelectorScreen();
                ToggleReadyImage();
            });

            m_DeceptionGameModeButton.onClick.AddListener(() =>
            {
                Debug.Log("Clicked Deception Game Mode!");
                m_MatchmakingSettings.GameMode = GameMode.Deception;
                if (SteamManager.Initialized)
                    m_SteamLobby.RequestStartGame();
                CloseGameModeSelectorScreen();
                ToggleReadyImage();
            });

            m_StartButton.onClick.AddListener(ReadyUp);
            m_LeaveGroupButton.onClick.AddListener(LeaveGroup);

            // Attaching gear rebuilds PlayerGearData and pushes it to the lobby.
            m_LocalPlayerGear.AddOnAttachedGearAction(OnAddedGear);

            PlayFabStockMarketManager.Init();

            m_FillUpSquadToggle.onValueChanged.AddListener(OnFillUpSquadToggleChanged);

        }
        public static void SetPlayfabID(String playfabID)
        {
            PlayFabID = playfabID;
        }

        /// <summary>
        /// Drops the lobby after telling it to go offline, so the next Start creates a fresh one.
        /// </summary>
        public static void GoOffline()
        {
            if (m_SteamLobby != null)
            {
                m_SteamLobby.GoOffline();
                m_SteamLobby = null;
            }

            IsNetworkMatch = false;
        }

        private void MatchModeSwitch(int newMatchMode)
        {
            // The option text is an enum name, so parsing it gives back the selected mode. The
            // mode is then sent to the lobby and saved.
            string stringValue = m_MatchModeDropdown.options[newMatchMode].text;
            m_MatchmakingSettings.MatchMode = (MatchMode)Enum.Parse(typeof(MatchMode), stringValue);
            Debug.Log("Changing matchmode to: " + m_MatchmakingSettings.MatchMode);
            if (m_SteamLobby != null)
            {
                m_SteamLobby.UpdateMatchMode();
            }

            PlayerPrefs.SetString(TABGKeys.MATCHMODE_KEY, m_MatchmakingSettings.MatchMode.ToString());
            PlayerPrefs.Save();
        }

        private void RegionSwitch(int newRegion)
        {

            // Consumes the flag set by SetRegion and skips reconnecting for this one change.
            if (m_DontRegionCallback)
            {
                m_DontRegionCallback = false;
                return;
            }

            ResetPlayersOnline();

            // The index refers to dictionary enumeration order, which matches the dropdown built
            // by InitRegionDropdown.
            m_currentRegion = _regionIPDic.ToArray()[newRegion].Key;
            string ip = GetRegionIP(m_currentRegion);
            Debug.Log("Changing IP To: " + ip);

            TryConnect();

            // The saved text is the option label, which LoadSavedRegion later compares with the
            // table keys.
            PlayerPrefs.SetString(TABGKeys.REGION_KEY, m_RegionDropdown.options[newRegion].text);
            PlayerPrefs.Save();

            if (m_SteamLobby != null)
            {
                m_SteamLobby.UpdateRegion();
            }
        }

        private void Update()
        {
            // Client.Run is called from Update, so the client only advances while this component
            // is enabled and active.
            if (Client != null)
            {
                Client.Run();
            }
        }


        /// <summary>
        /// Sets the region key first; the optional callback is added as an extra connected-to-lobby
        /// action on the new client.
        /// </summary>
        public void TryConnect(String region, Action callback = null)
        {
            m_currentRegion = region;
            TryConnect(callback);
        }

        private void TryConnect()
        {
            TryConnect(null);
        }

        /// <summary>
        /// Marks the connection as lost and disables the start button before a reconnect.
        /// </summary>
        void ResetPlayersOnline()
        {
            m_NumberOfPlayersOnRegionText.text = "CONNECTING TO REGION";
            m_Connected = false;
            MakeStartButtonInteractable(m_Connected);
        }

        /// <summary>
        /// Re-applies the connected state only when already connected, which refreshes the start
        /// button from the lobby's ready state.
        /// </summary>
        public void SteamConnected()
        {
            if (!m_Connected)
            {
                return;
            }
            ConnectedToRegion();
        }

        /// <summary>
        /// Marks this player ready in the lobby; the start button becomes interactable only when
        /// every member is ready.
        /// </summary>
        public void ConnectedToRegion()
        {
            m_NumberOfPlayersOnRegionText.text = "CONNECTED TO REGION";
            m_Connected = true;

            if (m_SteamLobby != null)
            {
                m_SteamLobby.ReadyUp(true);
                MakeStartButtonInteractable(m_SteamLobby.IsEveryoneReady());
            }
            else
            {
                MakeStartButtonInteractable(m_Connected);
            }
        }

        public void UpdatePlayersOnline(int players)
        {
            m_NumberOfPlayersOnRegionText.text = players + " PLAYERS LOOKING FOR GAMES";
        }

        public void UpdateMatchmakingState(JoinState state)
        {
            if (m_MatchmakingUIHandler != null)
            {
                m_MatchmakingUIHandler.UpdateText(state);
            }
        }

        public void MakeStartButtonInteractable(bool state)
        {
            // A requested state is forced to false when not connected, or when Steam is running
            // but the player is not inside a lobby. Without Steam, only the connection matters.
            if (!m_Connected)
            {
                state = false;
                Debug.LogError("Start button Interactable BUT NOT CONNECTED: " + state);
            }

            if (SteamManager.Initialized)
            {
                if (m_SteamLobby == null || !m_SteamLobby.IsInsideLobby)
                {
                    state = false;
                    Debug.LogError("Start button Interactable BUT STEAM LOBBY IS NULL: " + state);
                }
            }
            Debug.LogError("Start button Interactable Noraml: " + state);
            m_StartButton.interactable = state;

        }


        private void TryConnect(Action callback)
        {
            string ip = CurrentIP;
            Debug.Log("Making a connection attempt!");

            // The old peer is disconnected and its thread stopped before it is replaced, so only
            // one client is ever live.
            if (Client != null)
            {
                Client.loadBalancingPeer.Disconnect();
                Client.loadBalancingPeer.StopThread();
            }

            Client = new PhotonLoadBalancingClient(this, ip);
            // ShowGameLobby runs once the new client reaches the lobby, and OnConnectionFailed
            // runs when it does not.
            Client.AddOnConnectedToLobbyAction(ShowGameLobby);
            Client.AddOnConnectectionToLobbyFailed(OnConnectionFailed);

            if (callback != null)
            {
                Client.AddOnConnectedToLobbyAction(callback);
            }

            Client.StartClient();

            // Photon's DisconnectTimeout is in milliseconds, so the editor allows about 16.7
            // minutes of silence before dropping the peer.
            if (Application.isEditor)
            {
                Client.loadBalancingPeer.DisconnectTimeout = 1000000;
            }

            Debug.Log("Trying to connect...");
        }



        public void RequestInit()
        {
            if (m_Inited)
            {
                Debug.LogError("Already inited!");
                return;
            }
            // Needs a joined room; without one nothing is sent and no timeout starts.
            if (Client.CurrentRoom == null)
            {
                return;
            }

            // OnJoinedRoom cancels this 25-second timeout. If it expires, TimeOut retries
            // matchmaking.
            StartTimeOutHook(25, TimeOut);

            HideLobbyUI();

            string ticket = GetTicket();
            // Group size is clamped to 1–255 so it fits in a byte. With no lobby it is 1.
            byte numberOfTeammates = (byte)Mathf.Clamp((m_SteamLobby == null ? 1 : m_SteamLobby.NumberOfMembers), 1, 255);

            // Without Steam the player always counts as squad leader; with Steam they do when
            // there is no lobby or they are its master.
            bool isSquadLeader = SteamManager.Initialized ? m_SteamLobby == null || m_SteamLobby.IsMaster : true;
            ulong loginKey = m_SteamLobby == null ? 0 : m_SteamLobby.CurrentLobby.m_SteamID;
            // When rejoining, a stored key takes the place of the current lobby ID so that the
            // server can match the previous session. The chosen key is saved for the next rejoin.
            if (m_Rejoining && LastLoginKey != 0)
            {
                loginKey = LastLoginKey;
            }
            LastLoginKey = loginKey;

            // Refreshes PlayerGearData and the lobby copy before the gear indices are read.
            OnAddedGear(); //JUST INCASE SOMETHING WENT WRONG WITH THE STEAM LOBBY...
            int[] gear = m_LocalPlayerGear.GetAllGearIndices();

            Debug.Log("Requesting Init! " + Client.UserId + " PlayFabID: " + PlayFabID);

            // Capacity estimate: 2 bytes per character for the five strings, 4 for the gear count
            // plus 4 per gear item, and 15 more. Name 5, user ID 10, ticket 2048, gravestone 0 and
            // PlayFab ID 16 with 6 gear items gives 4158 + 28 + 15 = 4201. A MemoryStream over a
            // fixed array cannot grow, so writing past it throws NotSupportedException. The whole
            // array is sent, including any unused zero bytes at the end.
            byte[] buffer = new byte[2 * (PlayerName.Length + Client.UserId.Length + ticket.Length + GraveStoneText.Length + PlayFabID.Length) + (4 + gear.Length * 4) + 1 + 8 + 2 + 4];

            using (MemoryStream m = new MemoryStream(buffer))
            {

                using (BinaryWriter writer = new BinaryWriter(m))
                {
                    // The reader has to match this exact order. Strings are written as UTF-8 with
                    // BinaryWriter's variable-length size prefix, and the gear list as an int
                    // count followed by one int per item.
                    writer.Write(PlayerName);
                    writer.Write(Client.UserId);
                    writer.Write(GraveStoneText);


                    writer.Write(loginKey); //used to get your own lobby to rejoin matches...
                    writer.Write(isSquadLeader);
                    writer.Write(numberOfTeammates);

                    writer.Write(gear.Length);
                    foreach (var item in gear)
                    {
                        writer.Write(item);
                    }

                    writer.Write(ticket);
                    writer.Write(m_Rejoining);

                    writer.Write(PlayFabID);
                    writer.Write(PlayFabManager.GetCurrentColour());

                    writer.Write(m_FillUpSquadToggle.isOn);
                }
            }

            

            Dictionary<byte, object> parameter = new Dictionary<byte, object>();
            parameter.Add(OperationCode.PLAYER_INIT_TOKEN, Tokens.INIT_TOKEN);
            parameter.Add(OperationCode.PLAYER_INIT_DATA, buffer);


            // Sends the blob together with the init token as a custom operation, and the true
            // argument asks for reliable delivery.
            Client.loadBalancingPeer.OpCustom(OpCodes.RPC_PLAYER_INIT, parameter, true);
        }

        private void AddMapToBlackList(string mapID)
        {
            m_MapBlackList.Add(mapID);

        }

        /// <summary>
        /// A group larger than one cannot play SOLO: with 3 members and SOLO selected, the mode
        /// becomes SQUAD and SOLO is hidden. Any other selected mode is left as it is.
        /// </summary>
        public void ValidateMatchMode()
        {
            int numberOfMembers;
            if (m_SteamLobby == null)
            {
                numberOfMembers = 1;
            }
            else
            {
                numberOfMembers = m_SteamLobby.NumberOfMembers;
            }
            MatchMode toValidate = m_MatchmakingSettings.MatchMode;
            switch (m_MatchmakingSettings.MatchMode)
            {
                case MatchMode.SOLO:
                    if (numberOfMembers > 1)
                    {
                        toValidate = MatchMode.SQUAD;
                        ExcludeMatchModeFromDropDown(MatchMode.SOLO);
                    }
                    break;
                case MatchMode.SQUAD:


                    break;
            }

            SetMatchMode(toValidate);


        }

        private void OnFillUpSquadToggleChanged(bool newValue)
        {
            // The toggle's child image turns green when fill-up is on and white when it is off.
            m_FillUpSquadToggle.GetComponentInChildren<Image>().color = newValue ? Color.green : Color.white;
        }
        private void OnAddedGear()
        {
            // Converts the gear indices to text and pushes the joined string to the lobby when
            // there is one.
            string[] indices = Array.ConvertAll(GetUserGear(), g => g.ToString());
            PlayerGearData = string.Join(",", indices);

            if (m_SteamLobby != null)
            {
                m_SteamLobby.UpdateGear(PlayerGearData);
            }
        }

        public void InviteFriendToGame(CSteamID id)
        {
            m_SteamLobby.InviteFriend(id);
        }

        public void SearchForFriends(Action<List<CSteamID>> a)
        {
            m_SteamLobby.GetFriendsPlayingTABG(a);
        }

        public void ForceJoinRoom(string roomName)
        {
            Debug.Log("Force joining room: " + roomName);
            Client.JoinRoom(roomName);
        }

        private void HideLobbyUI()
        {
        }

        public void ChangeGameModeInMatchmaking(GameMode mode)
        {
            m_MatchmakingSettings.GameMode = mode;
        }

        public void StartGame()
        {
            // Returns early while a search is already running. Otherwise the player is un-readied,
            // the lobby hidden and the private code cleared before searching.
            if (m_WaitingForGame)
            {
                return;
            }

            m_WaitingForGame = true;

            m_SteamLobby.ReadyUp(false);
            m_SteamLobby.HideLobby();

            m_MatchmakingSettings.PrivateCode = string.Empty;

            SearchForMatch();
        }

        private void ShowEnterPrivateCode()
        {
            m_PrivateGameCodeInput.transform.parent.gameObject.SetActive(true);
        }

        private void BackOutFromPrivateGame()
        {
            m_PrivateGameCodeInput.transform.parent.gameObject.SetActive(false);
        }

        private void SearchForMatch()
        {
            Debug.Log("Searching for match");

            // Rejoin mode ends here, and the team count sent to matchmaking is the group size, or
            // 1 without a lobby.
            UpdateMatchmakingState(JoinState.Searching);

            m_Rejoining = false;

            int teams = m_SteamLobby == null ? 1 : m_SteamLobby.NumberOfMembers;

            if (string.IsNullOrEmpty(LastRoom))
            {
                Client.JoinFirstRoom(teams, m_MatchmakingSettings, m_MapBlackList);
            }
            else
            {
                Client.JoinFirstRoom(teams, m_MatchmakingSettings, m_MapBlackList);
            }

        }

        public void RetrySearchForMatch(float delay)
        {
            // Delay in real time before a fresh search on the current client.
            StartCoroutine(WaitUntilThen(SearchForMatch, delay));
        }

        private IEnumerator RetryMatchmaking(float delay)
        {
            // This first delay uses scaled time (WaitForSeconds), unlike the real-time one-second
            // pause further down.
            yield return new WaitForSeconds(delay);

            //Fetch last joined map and black list it
            Room r = Client.CurrentRoom;
            // The room that was being joined is blacklisted by name, so later searches pass over
            // it.
            if (r != null)
            {
                string mapID = r.Name;
                AddMapToBlackList(mapID);
            }

            // Reconnects with a new client before counting the attempt.
            TryConnect();

            if (m_SteamLobby != null)
            {
                m_SteamLobby.IsActive = true;
            }


            m_NumberOfConnectionAttempts += 1;

            if (m_NumberOfConnectionAttempts >= NUMBER_OF_MAX_ATTEMPTS)
            {
                Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.MATCHMAKING_FAILED, ReloadScene.LoadMenuSceneNow);
                yield break;
            }


            // SearchForMatch runs on the new client after one second, whether or not it has
            // connected by then.
            yield return new WaitForSecondsRealtime(1.0f);
            Debug.Log("Trying to join match attempt: " + m_NumberOfConnectionAttempts);

            SearchForMatch();
        }




        public void OnStartSearching()
        {
            m_StartButton.transform.GetComponentInChildren<CodeAnimationTABG>().Play();
        }

        public void OnStoppedSearching()
        {
            // Clears the ready image directly rather than toggling it, un-readies the player and
            // allows StartGame again.
            Debug.Log("OnStoppedSearching");

            m_SteamLobby.ReadyUp(false);
            m_StartButton.transform.Find("ReadyImage").GetComponent<Image>().enabled = false;

            m_WaitingForGame = false;
        }

        public void SetSquadFillToggleInteractable(bool active)
        {
            m_FillUpSquadToggle.interactable = active;
        }

        public void SetLeaveLobbyButtonActive(bool active)
        {
            m_LeaveGroupButton.gameObject.SetActive(active);
        }

        private void ReadyUp()
        {
            // Only opens the game-mode selector; the search starts when one of the game-mode
            // buttons is clicked.
            Debug.Log(Client.State.ToString());

            OpenGameModeSelectorScreen();
        }

        private bool ToggleReadyImage()
        {
            // Flips the ready image and returns its new enabled state.
            Image i = m_StartButton.transform.Find("ReadyImage").GetComponent<Image>();
            bool val = i.enabled;
            i.enabled = !val;

            return !val;
        }

        private void OpenGameModeSelectorScreen()
        {
            m_GameModeSelectorObject.SetActive(true);
        }

        private void CloseGameModeSelectorScreen()
        {
            m_GameModeSelectorObject.SetActive(false);
        }

        private void LeaveGroup()
        {
            m_SteamLobby.LeaveLobby();
        }

        private void ShowGameLobby()
        {
            // Runs when the client reaches the lobby. It creates a Steam lobby if the player is
            // not in one, otherwise it refreshes the current lobby.
            if (m_SteamLobby == null)
            {
                return;
            }

            if (!m_SteamLobby.IsInsideLobby)
            {
                m_SteamLobby.CreateLobby();
            }
            else
            {
                Debug.Log("Still in lobby: " + m_SteamLobby.CurrentLobby.ToString());
                m_SteamLobby.Refresh();
            }
        }

        private void OnTicketResponse(GetAuthSessionTicketResponse_t param)
        {
            // Once a ticket is cached, later responses are ignored.
            if (m_HasTicket)
            {
                return;
            }

            var ticketID = param.m_hAuthTicket.m_HAuthTicket;
            Debug.Log("OnTicketResponse: " + param.m_eResult + " Ticket: " + ticketID);
            if (param.m_eResult == EResult.k_EResultOK)
            {
                // Only handles requested through RequestSteamTicket are accepted. The cached
                // ticket gets the full 1024-byte buffer, other pending requests are dropped, and
                // the stored connect action receives the hex string. A non-OK result is only
                // logged.
                if (!m_RequestedSteamTickets.ContainsKey(ticketID))
                {
                    Debug.LogError("Ticket Requests does not contain ticket with ID Expecting since client does not have a ticket yet... TICKET ID: " + ticketID);
                    return;
                }

                var ticketData = m_RequestedSteamTickets[ticketID];

                m_SteamTicket = new KeyValuePair<uint, byte[]>(ticketID, ticketData);
                m_HasTicket = true;

                m_RequestedSteamTickets.Clear();
                string ticket = GetTicket();
                m_OnConnectAction(ticket);
            }
        }

        public bool CheckRejoiningFailed()
        {
            // Reports a failed rejoin once and clears the flag, so a second call returns false.
            if (!m_Rejoining)
            {
                return false;
            }

            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.REJOIN_FAILED, null);

            m_Rejoining = false;

            return true;
        }

        public void OnJoinedRoom()
        {
            // Joining a room cancels RequestInit's timeout.
            if (m_TimeOutHook != null)
                StopCoroutine(m_TimeOutHook);
            m_TimeOutHook = null;
        }

        public void CreateRoom()
        {
            Client.CreateRoom(m_MatchmakingSettings);
        }

        private void StartTimeOutHook(float time, Action a)
        {
            // At most one timeout runs at a time: starting a new one stops the previous one.
            if (m_TimeOutHook != null)
                StopCoroutine(m_TimeOutHook);

            m_TimeOutHook = StartCoroutine(TimeOutHook(time, a));
        }

        /// <summary>
        /// Counts unscaled frame time, and the &lt;= test runs one frame past t: at 60 fps a
        /// 25-second wait takes about 1501 frames.
        /// </summary>
        private IEnumerator TimeOutHook(float t, Action a = null)
        {
            float timeToWait = t;
            float counter = 0;
            //While we havent reached our time to wait
            while (counter <= timeToWait)
            {


                counter += Time.unscaledDeltaTime;

                yield return null;
            }

            Debug.LogError("Time Out");
            a?.Invoke();
        }

        private void TimeOut()
        {
            //automatically retry matchmaking
            if (m_TimeOutHook != null)
                StopCoroutine(m_TimeOutHook);

            // Retries matchmaking with no delay.
            RetryMatchMakingIn();
        }

        public void RetryMatchMakingIn(float time = 0)
        {
            StartCoroutine(RetryMatchmaking(time));
        }



        public void HandlePlayerRoomInit(EventData data)
        {
            // Reads two bytes from the event payload stored under a fixed key: the player index,
            // then the group index. The cast throws InvalidCastException if the value is not a
            // byte array.
            using (BinaryReader reader = new BinaryReader(new MemoryStream((byte[])data.Parameters[ClientActions.SwedishDataKey])))
            {
                PlayerIndex = reader.ReadByte();
                GroupIndex = reader.ReadByte();
            }
            LoadGameScene();
        }

        public string[] GetTeamMates()
        {
            return m_SteamLobby.GetPhotonIDsOfMembers();
        }

        public void SetGraveStoneText(string text)
        {
            
        }

        public void SteamLobbyChanged(string textToDisplay)
        {
            m_PlayersInLobbyText.text = textToDisplay;
        }

        public void SteamLobbyGearChanged(List<SteamPlayerWrapper> otherPlayers)
        {
            foreach (SteamPlayerWrapper p in otherPlayers)
            {
                Debug.Log("Player: " + p.PlayerName + " Is changing gear! " + p.GearData);
            }
            // Hands the other members' gear to PlayerVisibility after logging each change.
            m_VisiblePlayers.MembersUpdated(otherPlayers);
        }

        private static string ByteArrayToString(byte[] ba)
        {
            // Two lowercase hex digits per byte, so {0x0A, 0xFF} becomes "0aff".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        public string GetUserID()
        {
            return Client.UserId;
        }

        public int[] GetUserGear()
        {
            return m_LocalPlayerGear.GetAllGearIndices();


        }

        private void LoadGameScene()
        {

            GameMode gameMode;
            // The game mode comes from a room property stored as a byte, and BattleRoyale is used
            // when the property is absent. A mode not listed below loads no scene.
            if (Client.CurrentRoom.CustomProperties.ContainsKey(TABGKeys.GAMEMODE_KEY))
            {
                gameMode = (GameMode)(byte)Client.CurrentRoom.CustomProperties[TABGKeys.GAMEMODE_KEY];
            }
            else
            {
                gameMode = GameMode.BattleRoyale;
            }

            if (gameMode == GameMode.BattleRoyale)
            {
                SceneManager.LoadScene(1);
                return;
            }
            if (gameMode == GameMode.Brawl)
            {
                byte currentMap = 0;

                // A Brawl room with no map property uses map 0, which BrawlSceneDatabase turns
                // into a scene.
                if (Client.CurrentRoom.CustomProperties.ContainsKey(TABGKeys.MAP_KEY))
                {
                    currentMap = (byte)Client.CurrentRoom.CustomProperties[TABGKeys.MAP_KEY];
                }

                SceneManager.LoadScene(BrawlSceneDatabase.Instance.GetSceneFromIndex(currentMap));
                return;
            }
            if (gameMode == GameMode.Test)
            {
                SceneManager.LoadScene("DevTest");
                return;
            }
            if(gameMode == GameMode.Bomb)
            {
                SceneManager.LoadScene("TABG_CS");
                return;
            }
            if(gameMode == GameMode.Deception)
            {
                SceneManager.LoadScene("Deception_Network");
                return;
            }
        }


        private void OnApplicationQuit()
        {
            // Stops the peer and its thread before the application exits.
            Disconnect();
        }

        public void Disconnect()
        {
            // With no client this does nothing; otherwise the peer is disconnected, but the Client
            // reference is kept.
            if (Client == null)
            {
                return;
            }
            Client.loadBalancingPeer.Disconnect();
            Client.loadBalancingPeer.StopThread();
        }

        public static void StopNetworkThread()
        {

        }

        static Thread networkThread;
        private void KeepInTouchNetworkThread()
        {
            networkThread = new Thread(NetworkService);
            networkThread.Start();
        }

        private void NetworkService()
        {
            Debug.Log("Keeping in touch..");
            while (true)
            {

                Client.Service();
            }
        }

        /// <summary>
        /// Shows the error message, un-readies the player, allows a new search and hides the
        /// matchmaking UI.
        /// </summary>
        private void OnConnectionFailed(ConnectionError error)
        {
            string errorMessage = GetErrorMesssage(error);

            Debug.Log("Connection fail: " + error);
            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(errorMessage, null);

            if (m_SteamLobby != null)
            {
                m_SteamLobby.ReadyUp(false);
            }

            m_WaitingForGame = false;
            m_MatchmakingUIHandler.Hide();
        }

        private string GetErrorMesssage(ConnectionError e)
        {
            // Any value not listed falls through to the generic "Error" text.
            switch (e)
            {
                case ConnectionError.None:
                    return "Unknown Error";
                case ConnectionError.Master:
                    return "Cannot Connect To Landfall Servers...";
                case ConnectionError.RoomJoin:
                    return "Error Joining Server...";
                case ConnectionError.ServerBusy:
                    return "Servers Are Too Busy";
                case ConnectionError.CantFindPrivateMatch:
                    return "Cant find private match!";
                case ConnectionError.NoCode:
                    return "Private Code Is Empty!";
            }

            return "Error";
        }
    }
}
#pragma warning restore 618
