/*
 * Keeps a Steam matchmaking lobby in step with the Photon connection held by a
 * PhotonServerConnector. It creates or joins a private four-slot lobby and publishes each member's
 * Photon user id, gear list and ready flag as member data, while the lobby owner publishes region,
 * match mode and app version as lobby data. Steam callbacks registered in the constructor drive
 * the flow: lobby creation and entry lead to UpdateCurrentLobby, and member or data updates lead
 * to Refresh, which pushes the member list back to the connector. Binary lobby chat messages carry
 * either a room name from the owner or a start request from another member. m_IsActive gates most
 * calls and is cleared by JoinedRoom and GoOffline.
 */
using ExitGames.Client.Photon;
using Steamworks;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Landfall.Network
{
    public class ClientSteamLobby
    {
        /// <summary>
        /// Lobby-wide keys (version, region, match mode) are written with SetLobbyData, and
        /// per-member keys (Photon id, gear, ready, start) with SetLobbyMemberData. Every client
        /// must use the same strings for values to be read back.
        /// </summary>
        private const string TABG_VERSION_KEY = "TabgVersionKey";
        private const string PHOTON_USER_KEY = "PhotonKey";
        private const string TABG_GEAR_KEY = "GearKey";
        private const string READY_KEY = "ReadyKey";
        private const string START_KEY = "StartKey";
        private const string REGION_KEY = "RegionKey";
        private const string MATCHMODE_KEY = "MatchModeKey";

        /// <summary>
        /// A CallResult fires only for the single API call it was given through Set. A Callback
        /// fires for every matching Steam event.
        /// </summary>
        private CallResult<LobbyEnter_t> m_OnLobbyEnteredCallresult;
        private CallResult<LobbyCreated_t> m_OnLobbyCreatedCallresult;
        private Callback<GameLobbyJoinRequested_t> m_OnLobbyJoinRequest;
        private Callback<LobbyInvite_t> m_OnInviteCallBack;
        private Callback<LobbyChatUpdate_t> m_OnLobbyUpdated;
        private Callback<LobbyDataUpdate_t> m_OnLobbyMemberDataUpdated;
        private Callback<LobbyChatMsg_t> m_OnLobbyChatMessage;

        private PhotonServerConnector m_Serverhandler;

        public bool IsMaster => SteamMatchmaking.GetLobbyOwner(CurrentLobby) == SteamUser.GetSteamID();
        public bool IsInsideLobby => CurrentLobby.IsValid() && CurrentLobby.IsLobby();
        public int NumberOfMembers
        {
            get
            {
                // Returning 0 when inactive makes the member loops in Refresh, IsEveryoneReady and
                // GetFriendsPlayingTABG run zero times.
                if (!m_IsActive)
                    return 0;

                return SteamMatchmaking.GetNumLobbyMembers(CurrentLobby);
            }
        }

        public CSteamID CurrentLobby { get; private set; }

        /// <summary>
        /// Compared with friends' current game ids and with incoming invites, so that only this
        /// application's sessions are considered.
        /// </summary>
        private AppId_t TABG_APPID = new AppId_t(823130);

        private bool m_IsActive = false;
        public bool IsActive
        {
            get
            {
                return m_IsActive;
            }
            set
            {
                // Without an initialized Steam the flag is forced to false, whatever value is
                // assigned.
                if (!SteamManager.Initialized)
                {
                    m_IsActive = false;
                    return;
                }

                m_IsActive = value;
            }
        }

        public ClientSteamLobby(PhotonServerConnector serverHandler)
        {
            // Callbacks are registered only here, and only if Steam was initialized when the
            // object was built.
            m_IsActive = SteamManager.Initialized;
            m_Serverhandler = serverHandler;
            if(m_IsActive)
                CreateCallbacks();
        }

        private void CreateCallbacks()
        {
            m_OnLobbyCreatedCallresult = CallResult<LobbyCreated_t>.Create(OnLobbyCreated);
            m_OnLobbyEnteredCallresult = CallResult<LobbyEnter_t>.Create(OnLobbyEnter);
            m_OnLobbyJoinRequest = Callback<GameLobbyJoinRequested_t>.Create(OnLobbyJoinRequest);
            m_OnLobbyUpdated = Callback<LobbyChatUpdate_t>.Create(OnLobbyMembersUpdated);
            m_OnLobbyMemberDataUpdated = Callback<LobbyDataUpdate_t>.Create(OnLobbyMemberDataUpdated);
            m_OnLobbyChatMessage = Callback<LobbyChatMsg_t>.Create(OnLobbyChatMessage);
            m_OnInviteCallBack = Callback<LobbyInvite_t>.Create(OnInviteToLobby);
        }

        public void AssignNewServerHandler(PhotonServerConnector serverHandler)
        {
            m_Serverhandler = serverHandler;
        }

        /// <summary>
        /// The owner broadcasts the room name so the other members follow it through
        /// OnLobbyChatMessage and ForceJoinRoom. Afterwards lobby handling is switched off for
        /// whoever called this, owner or not.
        /// </summary>
        public void JoinedRoom(string roomName)
        {
            if (!m_IsActive)
                return;
            
            if (IsMaster)
            {
                byte[] d = GetRoomData(roomName);
                Debug.Log("Joined room: " + roomName + " And is master!");
                if (SendDataThroughLobby(d))
                {
                    Debug.Log("Sent message to others in lobby about room");
                }
            }

            m_IsActive = false;
        }

        /// <summary>
        /// Builds a two-byte message: the RequestStart type byte followed by the current game mode
        /// cast to a byte. The RequestStart case in OnLobbyChatMessage reads it back in that order.
        /// </summary>
        private byte[] GetRequestStartGameData()
        {
            if (!m_IsActive)
                return new byte[0];

            byte t = (byte)SteamLobbyMessageType.RequestStart;

            byte[] data = new byte[2];

            using (MemoryStream mem = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(mem))
                {
                    writer.Write(t);
                    writer.Write((byte)m_Serverhandler.CurrentGameMode);
                }
            }


            return data;
        }

        private byte[] GetRoomData(string roomName)
        {
            if (!m_IsActive)
                return new byte[0];

            byte t = (byte)SteamLobbyMessageType.JoinedRoom;

            // BinaryWriter writes the string with a length prefix and, by default, UTF-8. For
            // example, "abc" gets a 7-byte buffer and fills 5 bytes (type, length 3, a, b, c), so
            // 2 zero bytes follow.
            byte[] data = new byte[2 * roomName.Length + 1];

            using (MemoryStream mem = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(mem))
                {
                    writer.Write(t);
                    writer.Write(roomName);
                }
            }

            return data;
        }

        public void InviteFriend(CSteamID id)
        {
            bool s = SteamMatchmaking.InviteUserToLobby(CurrentLobby, id);
            Debug.Log("Sent invite to friend: " + id + (s ? " SUCCESS!" : " FAIL"));
        }

        private bool SendDataThroughLobby(byte[] data)
        {
            // The whole array is sent, including any unused trailing bytes.
            return SteamMatchmaking.SendLobbyChatMsg(CurrentLobby, data, data.Length);
        }

        /// <summary>
        /// Current lobby members are gathered first so that friends already in the lobby are left
        /// out. The list is handed to the callback synchronously, before the method returns.
        /// </summary>
        public void GetFriendsPlayingTABG(Action<List<CSteamID>> a)
        {
            List<CSteamID> lobbyListTABG = new List<CSteamID>();
            //Get Members currently in lobby:
            for (int i = 0; i < NumberOfMembers; i++)
            {
                lobbyListTABG.Add(SteamMatchmaking.GetLobbyMemberByIndex(CurrentLobby, i));
            }

            List<CSteamID> friendsListTABG = new List<CSteamID>();

            //Loop through all friends with relevant friend flags, in our case, we look for all friends we currently have in our steam friends list
            int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
            FriendGameInfo_t myGameInfo;
            for (int i = 0; i < friendCount; ++i)
            {
                CSteamID friendSteamId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
                //Check our friend
                if (SteamFriends.GetFriendGamePlayed(friendSteamId, out myGameInfo))
                {
                    // Only immediate friends whose current game has this application's id are
                    // kept.
                    if (myGameInfo.m_gameID.AppID() == TABG_APPID && !lobbyListTABG.Contains(friendSteamId))
                    {
                        Debug.Log("Friend: " + i + " : " + SteamFriends.GetFriendPersonaName(friendSteamId) + " Is playing TABG!");
                        friendsListTABG.Add(friendSteamId);
                    }
                }
            }

            a.Invoke(friendsListTABG);
        }

        public void CreateLobby()
        {
            if (!m_IsActive)
                return;

            // The lobby is private and holds at most 4 members. The result arrives in
            // OnLobbyCreated through the call result.
            SteamAPICall_t call = SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePrivate, 4);
            m_OnLobbyCreatedCallresult.Set(call);
        }

        public void HideLobby()
        {
            if (!m_IsActive)
                return;

            if (!IsMaster)
                return;

            SteamMatchmaking.SetLobbyJoinable(CurrentLobby, false);
        }

        public void OpenLobby()
        {
            if (!m_IsActive)
                return;

            if (!IsMaster)
                return;

            SteamMatchmaking.SetLobbyJoinable(CurrentLobby, true);
        }

        private void JoinLobby(CSteamID lobbyID)
        {
            if (!m_IsActive)
                return;

            // The outcome arrives in OnLobbyEnter.
            SteamAPICall_t call = SteamMatchmaking.JoinLobby(lobbyID);
            m_OnLobbyEnteredCallresult.Set(call);
        }


        /// <summary>
        /// Compares the version string the owner wrote in OnLobbyCreated with the local
        /// APP_VERSION.
        /// </summary>
        private bool CheckAppVersion(CSteamID lobbyID)
        {
            string tabgVersion = SteamMatchmaking.GetLobbyData(lobbyID, TABG_VERSION_KEY);
            Debug.Log("Checking app version: " + tabgVersion + " :  Current" + PhotonLoadBalancingClient.APP_VERSION);
            return tabgVersion == PhotonLoadBalancingClient.APP_VERSION;
        }

        private void LeaveCurrentLobby()
        {
            if (!m_IsActive)
                return;

            // CurrentLobby keeps its value after leaving.
            if (CurrentLobby.IsLobby())
                SteamMatchmaking.LeaveLobby(CurrentLobby);
        }

        /// <summary>
        /// After this call, every method gated on m_IsActive returns early.
        /// </summary>
        public void GoOffline()
        {
            LeaveCurrentLobby();
            m_IsActive = false;
        }

        /// <summary>
        /// Leaving is always followed by creating a new lobby, so an active client goes straight
        /// into a lobby of its own.
        /// </summary>
        public void LeaveLobby()
        {
            LeaveCurrentLobby();

            CreateLobby();
        }

        /// <summary>
        /// Entries line up with the lobby member indices. An entry may be empty if that member has
        /// not yet written its Photon key.
        /// </summary>
        public string[] GetPhotonIDsOfMembers()
        {
            if (!m_IsActive)
                return new string[0];

            int memberCount = NumberOfMembers;
            string[] ids = new string[memberCount];

            Debug.Log("Reserving spots for : " + memberCount + " Players!");
            for (int i = 0; i < memberCount; i++)
            {
                var member = SteamMatchmaking.GetLobbyMemberByIndex(CurrentLobby, i);
                var memberName = SteamFriends.GetFriendPersonaName(member);
                var val = SteamMatchmaking.GetLobbyMemberData(CurrentLobby, member, PHOTON_USER_KEY);
                Debug.Log("Member: " + i + " : " + memberName + " Key: " + val);

                ids[i] = val;
            }

            return ids;
        }
        
        private void UpdateLobbyMembers()
        {
            if (!m_IsActive)
                return;

            Refresh();
        }

        /// <summary>
        /// A non-owner follows the owner's region. If the region differs, it switches, reconnects,
        /// and republishes its member data in the connect callback.
        /// </summary>
        private void UpdateLobbyData()
        {
            if (!m_IsActive)
                return;

            m_Serverhandler.SetRegionDropdownActive(IsMaster);

            if (!IsMaster)
            {
                string region = SteamMatchmaking.GetLobbyData(CurrentLobby, REGION_KEY);
                string matchmode = SteamMatchmaking.GetLobbyData(CurrentLobby, MATCHMODE_KEY);

                m_Serverhandler.ValidateMatchMode();

                if (region != m_Serverhandler.CurrentRegion.ToString())
                {
                    Debug.Log("Lobby Region was updated, new region: " + region);
                    m_Serverhandler.SetRegion(region);
                    m_Serverhandler.TryConnect(region, ()=> { UpdateCurrentLobbyCallback();});
                }
            }
        }

        /// <summary>
        /// Counts members whose ready value is exactly "1". With zero members the comparison 0
        /// &gt;= 0 returns true.
        /// </summary>
        public bool IsEveryoneReady()
        {
            int memberCount = NumberOfMembers;

            int readyCounter = 0;
            for (int i = 0; i < memberCount; i++)
            {
                var member = SteamMatchmaking.GetLobbyMemberByIndex(CurrentLobby, i);
                var data = SteamMatchmaking.GetLobbyMemberData(CurrentLobby, member, READY_KEY);
                if (data == "1")
                    readyCounter++;
            }

            return readyCounter >= memberCount;
        }

        /// <summary>
        /// Reads every member's name, Photon key, ready flag and gear and builds a text listing of
        /// all members. It also builds a gear list that excludes the local user, then hands both to
        /// the connector and updates owner-only UI. When everyone is ready, searching starts.
        /// </summary>
        public void Refresh()
        {
            int memberCount = NumberOfMembers;

            m_Serverhandler.SetLeaveLobbyButtonActive(memberCount > 1);
            m_Serverhandler.SetSquadFillToggleInteractable(IsMaster);

            CSteamID member;
            string newData = string.Empty, memberName = string.Empty;
            string photonKey = null;
            int[] gear = null;
            bool ready = false;
            int readyCount = 0;
            List<SteamPlayerWrapper> gearData = new List<SteamPlayerWrapper>();
            for (int i = 0; i < memberCount; i++)
            {
                member = SteamMatchmaking.GetLobbyMemberByIndex(CurrentLobby, i);
                memberName = SteamFriends.GetFriendPersonaName(member);
                photonKey = SteamMatchmaking.GetLobbyMemberData(CurrentLobby, member, PHOTON_USER_KEY);
                ready = SteamMatchmaking.GetLobbyMemberData(CurrentLobby, member, READY_KEY) == "1";

                if (ready)
                    readyCount++;

                string gearString = SteamMatchmaking.GetLobbyMemberData(CurrentLobby, member, TABG_GEAR_KEY);

                gear = new int[0];
                if (!string.IsNullOrEmpty(gearString))
                {
                    // The gear string is the comma-joined form written in
                    // UpdateCurrentLobbyCallback. For example, "3,5,7" becomes {3,5,7}, and a
                    // non-numeric entry makes int.Parse throw.
                    gear = Array.ConvertAll(gearString.Split(','), g => int.Parse(g));
                }

                newData += "Member: " + i + " : " + memberName + " Key: " + photonKey + "\n";

                // The text listing includes every member, but the gear list skips the local user
                // and the zero id.
                if(member != SteamUser.GetSteamID() && member != new CSteamID(0))
                {
                    var data = new SteamPlayerWrapper(memberName, photonKey, gear, ready);
                    gearData.Add(data);
                }
            }

            m_Serverhandler.SteamLobbyChanged(newData);
            m_Serverhandler.SteamLobbyGearChanged(gearData);


            m_Serverhandler.SetRegionDropdownActive(IsMaster);
            m_Serverhandler.SetMatchModeDropdownActive(IsMaster);

            if (IsMaster)
            {
                m_Serverhandler.ValidateMatchMode();
                m_Serverhandler.LoadSavedRegion();
                // Only the owner gets an interactable start button. OnStartSearching below runs on
                // every client once all members are ready, and also when the member count is 0.
                if (readyCount >= memberCount)
                    m_Serverhandler.MakeStartButtonInteractable(true);
            }

            if (readyCount >= memberCount)
                m_Serverhandler.OnStartSearching();
        }

        /// <summary>
        /// A non-owner whose region differs from the lobby's switches region and reconnects. It
        /// publishes member data in the connect callback and returns without calling
        /// SteamConnected. Every other case publishes immediately and then calls SteamConnected.
        /// </summary>
        private void UpdateCurrentLobby(CSteamID lobbyID)
        {
            if (!m_IsActive)
                return;

            CurrentLobby = lobbyID;

            m_Serverhandler.SetRegionDropdownActive(IsMaster);

            if (!IsMaster)
            {
                string region = SteamMatchmaking.GetLobbyData(CurrentLobby, REGION_KEY);
                string matchmode = SteamMatchmaking.GetLobbyData(CurrentLobby, MATCHMODE_KEY);

                m_Serverhandler.ValidateMatchMode();

                if (region != m_Serverhandler.CurrentRegion.ToString())
                {
                    m_Serverhandler.SetRegion(region);
                    m_Serverhandler.TryConnect(region, () => { UpdateCurrentLobbyCallback(); });
                    return;
                }
            }


            UpdateCurrentLobbyCallback();
            m_Serverhandler.SteamConnected();
        }
        
        /// <summary>
        /// Writes the Photon user id and the comma-joined gear. For example, gear {3,5,7} becomes
        /// "3,5,7", which is the format Refresh parses.
        /// </summary>
        private void UpdateCurrentLobbyCallback()
        {
            string userID = m_Serverhandler.GetUserID();
            
            SteamMatchmaking.SetLobbyMemberData(CurrentLobby, PHOTON_USER_KEY, userID);

            var gear = Array.ConvertAll(m_Serverhandler.GetUserGear(), g =>g.ToString());
            string gearKey = string.Join(",", gear);
            SteamMatchmaking.SetLobbyMemberData(CurrentLobby, TABG_GEAR_KEY, gearKey);
        }

        public void UpdateGear(string gearString)
        {
            if (!m_IsActive)
                return;

            SteamMatchmaking.SetLobbyMemberData(CurrentLobby, TABG_GEAR_KEY, gearString);
        }

        /// <summary>
        /// The owner starts directly. Any other member sends a RequestStart message carrying its
        /// game mode, which the owner applies before starting.
        /// </summary>
        public void RequestStartGame()
        {
            if (!m_IsActive)
                return;

            if (IsMaster)
            {
                m_Serverhandler.StartGame();
                return;
            }

            byte[] data = GetRequestStartGameData();
            if (SendDataThroughLobby(data))
            {
                Debug.Log("Successfully requested start game with: " + m_Serverhandler.CurrentGameMode);
            }
        }

        public void ReadyUp(bool ready)
        {
            if (!m_IsActive)
                return;

            string data = ready ? "1" : "0";
            SteamMatchmaking.SetLobbyMemberData(CurrentLobby, READY_KEY, data);
            // Every ready change also resets the start flag to "0".
            SteamMatchmaking.SetLobbyMemberData(CurrentLobby, START_KEY, "0");
        }

        public void UpdateRegion()
        {
            if (!m_IsActive)
                return;

            if (IsMaster)
                SteamMatchmaking.SetLobbyData(CurrentLobby, REGION_KEY, m_Serverhandler.CurrentRegion.ToString());
        }

        public void UpdateMatchMode()
        {
            if (!m_IsActive)
                return;

            if (IsMaster)
            {
                // The lobby data is written only when the stored match mode differs from the
                // current one.
                if(SteamMatchmaking.GetLobbyData(CurrentLobby, MATCHMODE_KEY) != m_Serverhandler.CurrentMatchMode.ToString())
                    SteamMatchmaking.SetLobbyData(CurrentLobby, MATCHMODE_KEY, m_Serverhandler.CurrentMatchMode.ToString());
            }
        }

        /// <summary>
        /// Invites from other app ids are ignored. Joining waits for the player to accept a yes/no
        /// notification, and if no NotificationHandler exists the invite is dropped.
        /// </summary>
        private void OnInviteToLobby(LobbyInvite_t param)
        {
            //This came from another game, discard
            if(param.m_ulGameID != TABG_APPID.m_AppId)
            {
                return;
            }

            Debug.Log("Invite recieved from: " + param.m_ulSteamIDUser);
            string friendName = SteamFriends.GetFriendPersonaName(new CSteamID(param.m_ulSteamIDUser));

            
            Action joinAction = () => { 
                LeaveCurrentLobby();
                JoinLobby(new CSteamID(param.m_ulSteamIDLobby)); 
            };
            
            if(NotificationHandler.Instance != null)
            {
                NotificationHandler.Instance.AddNotification("Invite from: " + friendName, NotificationHandler.NotificationType.YesNo, joinAction);
            }
        }

        /// <summary>
        /// Echoes of the local user's own messages and messages from other lobbies are discarded
        /// before any bytes are read.
        /// </summary>
        private void OnLobbyChatMessage(LobbyChatMsg_t param)
        {
            //This is the one we use to sync room between all parties.
            CSteamID senderID = new CSteamID(param.m_ulSteamIDUser);
            if (senderID == SteamUser.GetSteamID())
            {
                Debug.Log("Recieving callback for local message, returning...");
                return;
            }

            CSteamID lobby = new CSteamID(param.m_ulSteamIDLobby);
            if (lobby != CurrentLobby)
            {
                Debug.LogError("Recieved lobby message for another lobby, returning...");
                return;
            }


            EChatEntryType type = (EChatEntryType)param.m_eChatEntryType;

            if (type == EChatEntryType.k_EChatEntryTypeChatMsg)
            {
                CSteamID userID;
                EChatEntryType t;
                const int CHAT_DATA_MAX = 60;
                // Entries are copied into a fixed 60-byte buffer, so any content past 60 bytes is
                // not read. The first byte selects the message type.
                byte[] array = new byte[CHAT_DATA_MAX];
                int bytesRead = SteamMatchmaking.GetLobbyChatEntry(CurrentLobby, (int)param.m_iChatID, out userID, array, CHAT_DATA_MAX, out t);

                using (MemoryStream mem = new MemoryStream(array))
                {
                    using (BinaryReader reader = new BinaryReader(mem))
                    {
                        SteamLobbyMessageType messageType = (SteamLobbyMessageType)reader.ReadByte();
                        Debug.Log("Read Lobby Message: " + bytesRead + " Bytes Data Size: " + array.Length + " TYPE: " + messageType.ToString());
                        switch (messageType)
                        {
                            case SteamLobbyMessageType.JoinedRoom:
                                if (senderID == SteamUser.GetSteamID())
                                {
                                    Debug.Log("Recieving callback for local message, returning...");
                                    return;
                                }

                                // Only the lobby owner's room announcement is obeyed. The member
                                // clears its ready flag before following the owner into the room.
                                if (senderID != SteamMatchmaking.GetLobbyOwner(CurrentLobby))
                                {
                                    Debug.LogError("Recieved room message from a member who is not the lobby owner, ignoring...");
                                    break;
                                }

                                string roomID = reader.ReadString();
                                ReadyUp(false);
                                m_Serverhandler.ForceJoinRoom(roomID);
                                break;
                            case SteamLobbyMessageType.RequestStart:
                                GameMode mode = (GameMode)reader.ReadByte();
                                // Only the owner acts on a start request. The requester's mode is
                                // applied first, so the game starts in that mode.
                                if (IsMaster)
                                {
                                    m_Serverhandler.ChangeGameModeInMatchmaking(mode);
                                    m_Serverhandler.StartGame();
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("Recived unexpected lobbychat message: " + type.ToString());
            }
        }

        private void OnLobbyMembersUpdated(LobbyChatUpdate_t param)
        {
            //Sent when a player joined/left the lobby, refresh members in lobby.
            if (new CSteamID(param.m_ulSteamIDLobby) == CurrentLobby)
            {
                // Joins and leaves trigger a Refresh while the lobby is active.
                UpdateLobbyMembers();
            }
            else
            {
                Debug.LogError("Getting update for another lobby!?");
            }
        }

        private void OnLobbyMemberDataUpdated(LobbyDataUpdate_t param)
        {
            if (new CSteamID(param.m_ulSteamIDLobby) == CurrentLobby)
            {
                UpdateLobbyMembers();
                UpdateLobbyData();
            }
            else
            {
                Debug.LogError("Getting Lobbychat update for another lobby!?");
            }
        }

        private void OnLobbyJoinRequest(GameLobbyJoinRequested_t param)
        {
            Debug.Log("Lobby Join Request! " + param.m_steamIDLobby);

            LeaveCurrentLobby();
            JoinLobby(param.m_steamIDLobby);
        }

        private void OnLobbyCreated(LobbyCreated_t param, bool bIOFailure)
        {
            if (bIOFailure)
            {
                Debug.LogError("BioFail");
                return;
            }

            if (param.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("Successfully created A steam Lobby");
                // The lobby becomes current first, so the region and version written below go to
                // it and joiners can check them.
                UpdateCurrentLobby(new CSteamID(param.m_ulSteamIDLobby));

                SteamMatchmaking.SetLobbyData(CurrentLobby, REGION_KEY, m_Serverhandler.CurrentRegion.ToString());
                SteamMatchmaking.SetLobbyData(CurrentLobby, TABG_VERSION_KEY, PhotonLoadBalancingClient.APP_VERSION);
            }
            else
            {
                Debug.Log("Failure creating A steam Lobby " + param.m_eResult.ToString());
            }
        }

        private void OnLobbyEnter(LobbyEnter_t param, bool bIOFailure)
        {
            if (bIOFailure)
            {
                Debug.LogError("BioFail");
                return;
            }

            // 1 is the success response. Any other response, and an IO failure, leaves
            // CurrentLobby unchanged.
            if (param.m_EChatRoomEnterResponse == 1)
            {
                Debug.Log("Successfully Entered A steam Lobby");
                CSteamID lobbyID = new CSteamID(param.m_ulSteamIDLobby);
                // CurrentLobby is set before the version check so that LeaveCurrentLobby leaves
                // this lobby on a mismatch. After the mismatch message, a fresh own lobby is
                // created.
                CurrentLobby = lobbyID;

                if (!CheckAppVersion(lobbyID))
                {
                    LeaveCurrentLobby();
                    Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(ErrorMessages.INVALID_VERSION_STEAM, null);
                    CreateLobby();
                    return;
                }

                UpdateCurrentLobby(lobbyID);
            }
        }
    }
}
