// Stand-in for the game's server (not a library API): a plain server inside this process that the
// PhotonPeer stand-in talks to. It opens no sockets and answers only at 127.0.0.1 / localhost
// (a connect to any other address fails). It answers connect, authenticate, join lobby (with the
// game list), create and join a room (keeping the room's custom properties as sent), leave (a room
// whose match began stays open when its last player leaves, for a rejoin), and the game's player-init
// request, which it answers with the init event (player index, group index), and the match's
// world-state request, which it answers with the PlayerJoined event of a match that has only that
// player (at the origin, alive with full health, no loot, one car, a plain schedule of four rings,
// endless lives, no kill goal, waiting for players). It does not run the match: no countdown, no other
// players, no further events. Other operations are taken and not answered (kept for the host and
// tests to read): the events of a running match come from whoever drives the client (the host or a
// test), through SendEvent or the client's own OnEvent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon.LoadBalancing;

namespace ExitGames.Client.Photon
{
    public static class LocalGameServer
    {
        // Operation codes and parameter keys of the load-balancing protocol.
        internal const byte Authenticate = 230;
        internal const byte JoinLobby = 229;
        internal const byte CreateGame = 227;
        internal const byte JoinGame = 226;
        internal const byte Leave = 254;
        internal const byte GameListEvent = 230;
        internal const byte GameListUpdateEvent = 229;
        internal const byte GameListKey = 222;
        internal const byte AppIdKey = 224;
        internal const byte AppVersionKey = 220;
        internal const byte UserIdKey = 225;
        internal const byte RoomNameKey = 255;
        internal const byte GamePropertiesKey = 248;
        internal const byte LobbyPropertiesKey = 250;
        internal const byte ExpectedUsersKey = 238;
        internal const byte RoomCountKey = 229;
        internal const byte PlayerCountKey = 228;
        private const short GameIdAlreadyExists = 32766;
        private const short GameFull = 32765;
        private const short GameClosed = 32764;
        private const short GameDoesNotExist = 32758;

        // The game's own codes, with the numbers of its TABGPhoton.Common protocol types: the
        // player-init request (OpCodes.RPC_PLAYER_INIT with Tokens.INIT_TOKEN) and its answer, the
        // EventCode.PlayerInitPosition event with its bytes under the event payload key 17.
        internal const byte PlayerInitRequest = 5;
        internal const byte InitToken = 1;
        internal const byte PlayerInitEvent = 5;
        internal const byte EventPayloadKey = 17;

        // The match's world-state request (OperationCode.EVENT with the request byte under
        // ParameterCode.SubOpCode) and its answer, the EventCode.PlayerJoined event; the room's game-mode
        // property and the value of GameMode.Deception, whose answer carries one more field.
        internal const byte GameEvent = 1;
        internal const byte SubOpCodeKey = 19;
        internal const byte WorldStateRequest = 218;
        internal const byte PlayerJoinedEvent = 6;
        private const string GameModeKey = "GameMode";
        private const byte DeceptionMode = 4;

        private sealed class Session
        {
            public PhotonPeer Peer;
            public string UserId;
            public bool InLobby;
            public ServerRoom Room;
            public byte PlayerIndex;
            public byte GroupIndex;
            public bool Inited;
            public string Name;
            public string InitUserId;
            public int[] Gear;
        }

        private sealed class ServerRoom
        {
            public string Name;
            public Hashtable CustomProperties;
            public string[] LobbyProperties;
            public byte MaxPlayers;
            public bool IsOpen = true;
            public bool IsVisible = true;
            public int OtherPlayers;
            public readonly List<Session> Members = new List<Session>();
            public int NextPlayerIndex;
            public int NextGroupIndex;
            public readonly Dictionary<ulong, byte> GroupsByLoginKey = new Dictionary<ulong, byte>();

            public int PlayerCount => OtherPlayers + Members.Count;
        }

        private static readonly string[] s_Hosts = { "127.0.0.1", "localhost" };
        private static readonly List<Session> s_Sessions = new List<Session>();
        private static readonly Dictionary<string, ServerRoom> s_Rooms = new Dictionary<string, ServerRoom>();
        private static readonly List<KeyValuePair<byte, Dictionary<byte, object>>> s_Taken = new List<KeyValuePair<byte, Dictionary<byte, object>>>();
        private static int s_TakenRead;

        // ---- host and tests ----

        /// <summary>Host/tests: forgets every client and room.</summary>
        public static void Reset()
        {
            s_Sessions.Clear();
            s_Rooms.Clear();
            s_Taken.Clear();
            s_TakenRead = 0;
        }

        /// <summary>Host/tests: opens a room of other players (listed in the lobby with all its custom properties).</summary>
        public static void OpenRoom(string name, Hashtable customProperties, int otherPlayers)
        {
            s_Rooms[name] = new ServerRoom
            {
                Name = name,
                CustomProperties = customProperties,
                OtherPlayers = otherPlayers,
                NextPlayerIndex = otherPlayers,
                NextGroupIndex = otherPlayers
            };
            SendGameListUpdate(s_Rooms[name], false);
        }

        /// <summary>Host/tests: the number of players in a room (0 when there is no such room).</summary>
        public static int PlayersIn(string roomName)
        {
            return s_Rooms.TryGetValue(roomName, out ServerRoom room) ? room.PlayerCount : 0;
        }

        /// <summary>Host/tests: the parameters of each operation with that code that a client sent and the
        /// server took without answering (the game's own requests), oldest first.</summary>
        public static List<Dictionary<byte, object>> Taken(byte operationCode)
        {
            return s_Taken.Where(t => t.Key == operationCode).Select(t => t.Value).ToList();
        }

        /// <summary>Host: each operation (code and parameters) taken without answer since the last call, oldest first.</summary>
        public static List<KeyValuePair<byte, Dictionary<byte, object>>> NewlyTaken()
        {
            List<KeyValuePair<byte, Dictionary<byte, object>>> taken = s_Taken.Skip(s_TakenRead).ToList();
            s_TakenRead = s_Taken.Count;
            return taken;
        }

        /// <summary>Host/tests: sends an event to every connected client; each gets it at its next Service().</summary>
        public static void SendEvent(byte code, Dictionary<byte, object> parameters)
        {
            foreach (Session session in s_Sessions)
            {
                session.Peer.Receive(new EventData { Code = code, Parameters = new Dictionary<byte, object>(parameters) });
            }
        }

        // ---- the peer's side ----

        internal static bool Accept(PhotonPeer peer, string address)
        {
            string host = address ?? string.Empty;
            int colon = host.LastIndexOf(':');
            if (colon >= 0) host = host.Substring(0, colon);
            if (!s_Hosts.Contains(host)) return false;
            s_Sessions.Add(new Session { Peer = peer });
            return true;
        }

        internal static void Drop(PhotonPeer peer)
        {
            Session session = Find(peer);
            if (session == null) return;
            LeaveRoom(session);
            s_Sessions.Remove(session);
        }

        internal static void Handle(PhotonPeer peer, byte operationCode, Dictionary<byte, object> parameters)
        {
            Session session = Find(peer);
            if (session == null) return;
            if (operationCode == GameEvent && parameters.TryGetValue(SubOpCodeKey, out object request) && request is byte r && r == WorldStateRequest)
            {
                SendWorldState(session);
                return;
            }
            var response = new OperationResponse { OperationCode = operationCode };
            switch (operationCode)
            {
                case Authenticate:
                    session.UserId = parameters.TryGetValue(UserIdKey, out object userId) && userId is string id && id.Length > 0 ? id : Guid.NewGuid().ToString("N");
                    response.Parameters[UserIdKey] = session.UserId;
                    break;
                case JoinLobby:
                    session.InLobby = true;
                    response.Parameters[RoomCountKey] = s_Rooms.Count;
                    response.Parameters[PlayerCountKey] = s_Rooms.Values.Sum(r => r.PlayerCount);
                    peer.Receive(response);
                    peer.Receive(new EventData { Code = GameListEvent, Parameters = { { GameListKey, GameList(s_Rooms.Values) } } });
                    return;
                case CreateGame:
                    CreateRoom(session, parameters, response);
                    break;
                case JoinGame:
                    JoinRoom(session, (string)parameters[RoomNameKey], response);
                    break;
                case Leave:
                    LeaveRoom(session);
                    break;
                case PlayerInitRequest:
                    InitPlayer(session, parameters);
                    return;
                default:
                    s_Taken.Add(new KeyValuePair<byte, Dictionary<byte, object>>(operationCode, parameters));
                    return;
            }
            peer.Receive(response);
        }

        // ---- rooms ----

        private static void CreateRoom(Session session, Dictionary<byte, object> parameters, OperationResponse response)
        {
            string name = parameters[RoomNameKey] as string ?? Guid.NewGuid().ToString("N");
            if (s_Rooms.ContainsKey(name))
            {
                Refuse(response, GameIdAlreadyExists, "A game with this name exists already.");
                return;
            }
            var gameProperties = (Hashtable)parameters[GamePropertiesKey];
            var room = new ServerRoom
            {
                Name = name,
                CustomProperties = new Hashtable(),
                LobbyProperties = parameters[LobbyPropertiesKey] as string[],
                MaxPlayers = gameProperties[RoomPropertyKey.MaxPlayers] is byte max ? max : (byte)0
            };
            foreach (DictionaryEntry property in gameProperties)
            {
                if (property.Key is string) room.CustomProperties[property.Key] = property.Value;
            }
            s_Rooms[name] = room;
            Enter(session, room, response);
        }

        private static void JoinRoom(Session session, string name, OperationResponse response)
        {
            if (name == null || !s_Rooms.TryGetValue(name, out ServerRoom room))
            {
                Refuse(response, GameDoesNotExist, "Game does not exist.");
            }
            else if (!room.IsOpen)
            {
                Refuse(response, GameClosed, "Game closed.");
            }
            else if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers)
            {
                Refuse(response, GameFull, "Game full.");
            }
            else
            {
                Enter(session, room, response);
            }
        }

        private static void Enter(Session session, ServerRoom room, OperationResponse response)
        {
            LeaveRoom(session);
            session.InLobby = false;
            session.Room = room;
            session.Inited = false;
            room.Members.Add(session);
            response.Parameters[RoomNameKey] = room.Name;
            response.Parameters[GamePropertiesKey] = Properties(room, null);
            SendGameListUpdate(room, false);
        }

        private static void LeaveRoom(Session session)
        {
            ServerRoom room = session.Room;
            if (room == null) return;
            session.Room = null;
            room.Members.Remove(session);
            bool empty = room.PlayerCount == 0 && room.NextPlayerIndex == 0; // a begun match stays open to rejoin
            if (empty) s_Rooms.Remove(room.Name);
            SendGameListUpdate(room, empty);
        }

        private static void Refuse(OperationResponse response, short returnCode, string message)
        {
            response.ReturnCode = returnCode;
            response.DebugMessage = message;
        }

        private static Hashtable Properties(ServerRoom room, string[] customKeys)
        {
            var properties = new Hashtable
            {
                [RoomPropertyKey.MaxPlayers] = room.MaxPlayers,
                [RoomPropertyKey.IsOpen] = room.IsOpen,
                [RoomPropertyKey.IsVisible] = room.IsVisible,
                [RoomPropertyKey.PlayerCount] = (byte)Math.Min(room.PlayerCount, byte.MaxValue)
            };
            foreach (DictionaryEntry property in room.CustomProperties)
            {
                if (customKeys == null || customKeys.Contains((string)property.Key)) properties[property.Key] = property.Value;
            }
            return properties;
        }

        private static Hashtable GameList(IEnumerable<ServerRoom> rooms)
        {
            var list = new Hashtable();
            foreach (ServerRoom room in rooms)
            {
                if (room.IsVisible) list[room.Name] = Properties(room, room.LobbyProperties);
            }
            return list;
        }

        private static void SendGameListUpdate(ServerRoom room, bool removed)
        {
            Hashtable list = removed ? new Hashtable { [room.Name] = new Hashtable { [RoomPropertyKey.Removed] = true } } : GameList(new[] { room });
            foreach (Session session in s_Sessions)
            {
                if (session.InLobby) session.Peer.Receive(new EventData { Code = GameListUpdateEvent, Parameters = { { GameListKey, list } } });
            }
        }

        // ---- the game's player init ----

        /// <summary>Reads the init data as PhotonServerConnector.RequestInit writes it, gives the player the
        /// next index in the room and the group of its squad (by the squad lobby's login key), and answers
        /// with the init event.</summary>
        private static void InitPlayer(Session session, Dictionary<byte, object> parameters)
        {
            ServerRoom room = session.Room;
            if (room == null || !(parameters.TryGetValue(OperationCode.PLAYER_INIT_TOKEN, out object token) && token is byte b && b == InitToken)) return;
            if (!(parameters.TryGetValue(OperationCode.PLAYER_INIT_DATA, out object data) && data is byte[] bytes)) return;
            ulong loginKey;
            string name, userId;
            int[] gear;
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(bytes)))
                {
                    name = reader.ReadString();
                    userId = reader.ReadString();
                    reader.ReadString(); // grave stone text
                    loginKey = reader.ReadUInt64();
                    reader.ReadBoolean(); // squad leader
                    reader.ReadByte(); // number of teammates
                    gear = new int[Math.Max(reader.ReadInt32(), 0)];
                    for (int i = 0; i < gear.Length; i++) gear[i] = reader.ReadInt32();
                    reader.ReadString(); // Steam ticket
                    reader.ReadBoolean(); // rejoining
                    reader.ReadString(); // PlayFab id
                    reader.ReadInt32(); // colour
                    reader.ReadBoolean(); // fill up squad
                }
            }
            catch (EndOfStreamException)
            {
                return; // not init data: no answer
            }
            if (!session.Inited)
            {
                session.PlayerIndex = (byte)room.NextPlayerIndex++;
                if (loginKey == 0 || !room.GroupsByLoginKey.TryGetValue(loginKey, out session.GroupIndex))
                {
                    session.GroupIndex = (byte)room.NextGroupIndex++;
                    if (loginKey != 0) room.GroupsByLoginKey[loginKey] = session.GroupIndex;
                }
                session.Inited = true;
            }
            session.Name = name;
            session.InitUserId = userId;
            session.Gear = gear;
            session.Peer.Receive(new EventData
            {
                Code = PlayerInitEvent,
                Parameters = { { EventPayloadKey, new[] { session.PlayerIndex, session.GroupIndex } } }
            });
        }

        private static readonly float[] RingSizes = { 4000f, 2000f, 1000f, 500f };
        private static readonly float[] RingSpeeds = { 1f, 1f, 2f, 2f };
        private const float RingBaseTime = 60f;

        // The match's one car: car 0 of the car database at network index 0, its seats numbered in
        // order, its damageable parts by name, at full health.
        private const int CarSeats = 2;
        private static readonly string[] CarParts = { "Body", "WheelFL", "WheelFR", "WheelRL", "WheelRR" };

        /// <summary>Answers the world-state request of an inited player with the PlayerJoined event, in the
        /// layout PhotonServerHandler.HandlePlayerJoin reads: the player's index, group, name and user id as
        /// sent at init; not spectating, at the origin with rotation 0, alive, on foot, full health, no car;
        /// the match's players (only this one: no blessing, its gear, on foot, no weapon); no loot; its one
        /// car (CarSeats, CarParts; where it stands comes with a chunk); time of day 0; a plain schedule of
        /// four rings (sizes, speeds, base time); endless lives, no kill goal; waiting for players.</summary>
        private static void SendWorldState(Session session)
        {
            if (session.Room == null || !session.Inited) return;
            var payload = new MemoryStream();
            using (var writer = new BinaryWriter(payload))
            {
                writer.Write(session.PlayerIndex);
                writer.Write(session.GroupIndex);
                writer.Write(session.Name);
                writer.Write(session.InitUserId);
                writer.Write(false);
                writer.Write(0f);
                writer.Write(0f);
                writer.Write(0f);
                writer.Write(0f);
                writer.Write(false);
                writer.Write(false);
                writer.Write(100f);
                writer.Write(false);
                if (session.Room.CustomProperties[GameModeKey] is byte mode && mode == DeceptionMode) writer.Write(-1);
                writer.Write((byte)1);
                writer.Write(session.PlayerIndex);
                writer.Write(session.GroupIndex);
                writer.Write(session.Name);
                writer.Write(int.MaxValue);
                writer.Write(session.Gear.Length);
                foreach (int piece in session.Gear) writer.Write(piece);
                writer.Write(false);
                writer.Write(0);
                writer.Write(0);
                writer.Write(1);
                writer.Write(0);
                writer.Write(0);
                writer.Write(CarSeats);
                for (int seat = 0; seat < CarSeats; seat++) writer.Write(seat);
                writer.Write((byte)CarParts.Length);
                for (int part = 0; part < CarParts.Length; part++)
                {
                    writer.Write((byte)part);
                    writer.Write(100f);
                    writer.Write(CarParts[part]);
                }
                writer.Write(0f);
                writer.Write(0f);
                writer.Write(RingBaseTime);
                writer.Write((byte)RingSizes.Length);
                for (int i = 0; i < RingSizes.Length; i++)
                {
                    writer.Write(RingSizes[i]);
                    writer.Write(RingSpeeds[i]);
                }
                writer.Write(int.MaxValue);
                writer.Write((ushort)0);
                writer.Write((byte)0);
            }
            session.Peer.Receive(new EventData { Code = PlayerJoinedEvent, Parameters = { { EventPayloadKey, payload.ToArray() } } });
        }

        private static Session Find(PhotonPeer peer)
        {
            return s_Sessions.Find(s => s.Peer == peer);
        }
    }
}
