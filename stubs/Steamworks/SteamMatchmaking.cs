// Stand-in for Steamworks.NET's SteamMatchmaking: lobbies that live in this process. Lobby data,
// member data and chat messages are kept per lobby and announced to the members through callbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamMatchmaking
    {
        private sealed class Lobby
        {
            public CSteamID Owner;
            public int MaxMembers;
            public bool Joinable = true;
            public readonly List<CSteamID> Members = new List<CSteamID>();
            public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
            public readonly Dictionary<(ulong, string), string> MemberData = new Dictionary<(ulong, string), string>();
            public readonly List<(CSteamID user, byte[] data)> Chat = new List<(CSteamID, byte[])>();
        }

        private static readonly Dictionary<ulong, Lobby> s_Lobbies = new Dictionary<ulong, Lobby>();
        private static uint s_NextLobby = 1;

        internal static void Reset() => s_Lobbies.Clear();

        /// <summary>The lobby if the local user is in it, else null.</summary>
        private static Lobby Joined(CSteamID steamIDLobby)
        {
            SteamAPI.EnsureInitialized();
            return s_Lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby) && lobby.Members.Contains(SteamAPI.LocalUser) ? lobby : null;
        }

        /// <summary>A lobby owned by the local user, who is its one member; LobbyCreated_t follows.</summary>
        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            SteamAPI.EnsureInitialized();
            // Lobby ids carry the chat account type and the lobby instance flag.
            CSteamID id = CSteamID.Make(CSteamID.AccountTypeChat, 0x40000, s_NextLobby++);
            var lobby = new Lobby { Owner = SteamAPI.LocalUser, MaxMembers = cMaxMembers };
            lobby.Members.Add(SteamAPI.LocalUser);
            s_Lobbies[id.m_SteamID] = lobby;
            // Steam also posts LobbyEnter_t to the creator once the lobby is made; this stub posts
            // only LobbyCreated_t and ignores eLobbyType.
            return SteamAPI.PostResult(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = id.m_SteamID });
        }

        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            SteamAPI.EnsureInitialized();
            uint response;
            if (!s_Lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby)) response = 2;
            else if (lobby.Members.Contains(SteamAPI.LocalUser)) response = 1;
            else if (!lobby.Joinable) response = 3;
            else if (lobby.Members.Count >= lobby.MaxMembers) response = 4;
            else
            {
                lobby.Members.Add(SteamAPI.LocalUser);
                // Only the lobby id is filled in; Steam's LobbyChatUpdate_t also names the changed
                // user, who made the change and the kind of change, all left zero here.
                SteamAPI.Post(new LobbyChatUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID });
                response = 1;
            }
            return SteamAPI.PostResult(new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = response });
        }

        /// <summary>The last member to leave closes the lobby; otherwise the next member becomes owner.</summary>
        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            Lobby lobby = Joined(steamIDLobby);
            if (lobby == null) return;
            lobby.Members.Remove(SteamAPI.LocalUser);
            if (lobby.Members.Count == 0)
            {
                s_Lobbies.Remove(steamIDLobby.m_SteamID);
                return;
            }
            if (lobby.Owner == SteamAPI.LocalUser) lobby.Owner = lobby.Members[0];
            // As on join, the changed user and the kind of change stay zero, unlike Steam.
            SteamAPI.Post(new LobbyChatUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID });
        }

        public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
        {
            Lobby lobby = Joined(steamIDLobby);
            return lobby == null ? new CSteamID(0) : lobby.Owner;
        }

        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            Lobby lobby = Joined(steamIDLobby);
            return lobby == null ? 0 : lobby.Members.Count;
        }

        public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
        {
            Lobby lobby = Joined(steamIDLobby);
            return lobby == null || iMember < 0 || iMember >= lobby.Members.Count ? new CSteamID(0) : lobby.Members[iMember];
        }

        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            SteamAPI.EnsureInitialized();
            return s_Lobbies.TryGetValue(steamIDLobby.m_SteamID, out Lobby lobby) && lobby.Data.TryGetValue(pchKey, out string value) ? value : "";
        }

        /// <summary>Only the owner may set lobby data; a change is announced by LobbyDataUpdate_t.</summary>
        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            Lobby lobby = Joined(steamIDLobby);
            if (lobby == null || lobby.Owner != SteamAPI.LocalUser) return false;
            if (!lobby.Data.TryGetValue(pchKey, out string old) || old != pchValue)
            {
                lobby.Data[pchKey] = pchValue;
                // Steam's LobbyDataUpdate_t also carries a member id (the lobby's own id for lobby
                // data) and a success flag; both stay zero here.
                SteamAPI.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID });
            }
            return true;
        }

        public static string GetLobbyMemberData(CSteamID steamIDLobby, CSteamID steamIDUser, string pchKey)
        {
            Lobby lobby = Joined(steamIDLobby);
            return lobby != null && lobby.MemberData.TryGetValue((steamIDUser.m_SteamID, pchKey), out string value) ? value : "";
        }

        /// <summary>Sets the local user's own data in the lobby; a change is announced by LobbyDataUpdate_t.</summary>
        public static void SetLobbyMemberData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            Lobby lobby = Joined(steamIDLobby);
            if (lobby == null) return;
            var key = (SteamAPI.LocalUser.m_SteamID, pchKey);
            if (lobby.MemberData.TryGetValue(key, out string old) && old == pchValue) return;
            lobby.MemberData[key] = pchValue;
            // Steam gives the user's id as the member in this LobbyDataUpdate_t; here it stays
            // zero, so a listener cannot tell member data from lobby data.
            SteamAPI.Post(new LobbyDataUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID });
        }

        public static bool SetLobbyJoinable(CSteamID steamIDLobby, bool bLobbyJoinable)
        {
            Lobby lobby = Joined(steamIDLobby);
            if (lobby == null || lobby.Owner != SteamAPI.LocalUser) return false;
            lobby.Joinable = bLobbyJoinable;
            return true;
        }

        /// <summary>Invites go to friends only, and the friends list is empty here: no invite is sent.</summary>
        public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
        {
            SteamAPI.EnsureInitialized();
            return false;
        }

        /// <summary>Keeps the message in the lobby's chat and announces it to every member (the sender too).</summary>
        public static bool SendLobbyChatMsg(CSteamID steamIDLobby, byte[] pvMsgBody, int cubMsgBody)
        {
            Lobby lobby = Joined(steamIDLobby);
            // Steam caps a message at 4 KB; no size limit is checked here.
            if (lobby == null || pvMsgBody == null || cubMsgBody < 0 || cubMsgBody > pvMsgBody.Length) return false;
            byte[] body = new byte[cubMsgBody];
            Array.Copy(pvMsgBody, body, cubMsgBody);
            lobby.Chat.Add((SteamAPI.LocalUser, body));
            SteamAPI.Post(new LobbyChatMsg_t
            {
                m_ulSteamIDLobby = steamIDLobby.m_SteamID,
                m_ulSteamIDUser = SteamAPI.LocalUser.m_SteamID,
                m_eChatEntryType = (byte)EChatEntryType.k_EChatEntryTypeChatMsg,
                m_iChatID = (uint)(lobby.Chat.Count - 1)
            });
            return true;
        }

        /// <summary>Copies up to cubData bytes of a chat message; returns how many were copied.</summary>
        public static int GetLobbyChatEntry(CSteamID steamIDLobby, int iChatID, out CSteamID pSteamIDUser, byte[] pvData, int cubData, out EChatEntryType peChatEntryType)
        {
            Lobby lobby = Joined(steamIDLobby);
            pSteamIDUser = new CSteamID(0);
            peChatEntryType = EChatEntryType.k_EChatEntryTypeChatMsg;
            if (lobby == null || iChatID < 0 || iChatID >= lobby.Chat.Count) return 0;
            (CSteamID user, byte[] data) = lobby.Chat[iChatID];
            pSteamIDUser = user;
            int count = Math.Min(data.Length, Math.Min(cubData, pvData.Length));
            Array.Copy(data, pvData, count);
            return count;
        }
    }
}
