// Stand-in for the network client library's ExitGames.Client.Photon.LoadBalancing.LoadBalancingClient:
// the connect -> authenticate -> lobby -> room workflow over a PhotonPeer. On connect it
// authenticates, then joins the default lobby; creating or joining a room makes it the CurrentRoom
// (with the properties the server holds). The server is LocalGameServer, in this process: the game
// server address is the master address.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class LoadBalancingClient : IPhotonPeerListener
    {
        public PhotonPeer loadBalancingPeer;

        public LoadBalancingClient()
        {
            loadBalancingPeer = new PhotonPeer(this);
        }

        public string AppId { get; set; }

        public string AppVersion { get; set; }

        public string MasterServerAddress { get; set; }

        public string GameServerAddress { get; private set; }

        public string UserId { get; set; }

        public ClientState State { get; private set; } = ClientState.PeerCreated;

        public ServerConnection Server { get; private set; }

        public StatusCode DisconnectedCause { get; private set; }

        public Room CurrentRoom { get; private set; }

        public Dictionary<string, RoomInfo> RoomInfoList { get; set; } = new Dictionary<string, RoomInfo>();

        public List<TypedLobbyInfo> LobbyStatistics { get; private set; } = new List<TypedLobbyInfo>();

        /// <summary>
        /// The nickName and authValues arguments are ignored in this stub; the library's client
        /// keeps them and sends the authentication values when it authenticates.
        /// </summary>
        public bool Connect(string masterServerAddress, string appId, string appVersion, string nickName, object authValues)
        {
            MasterServerAddress = masterServerAddress;
            AppId = appId;
            AppVersion = appVersion;
            Server = ServerConnection.MasterServer;
            if (!loadBalancingPeer.Connect(masterServerAddress)) return false;
            State = ClientState.ConnectingToMasterserver;
            return true;
        }

        public void Disconnect()
        {
            if (State == ClientState.Disconnected || State == ClientState.PeerCreated) return;
            State = ClientState.Disconnecting;
            loadBalancingPeer.Disconnect();
        }

        public void Service()
        {
            loadBalancingPeer.Service();
        }

        public bool OpCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
        {
            if (!CanEnterRoom()) return false;
            var gameProperties = new Hashtable();
            foreach (KeyValuePair<object, object> property in (Dictionary<object, object>)(roomOptions.CustomRoomProperties ?? new Hashtable()))
            {
                gameProperties[property.Key] = property.Value;
            }
            gameProperties[RoomPropertyKey.MaxPlayers] = roomOptions.MaxPlayers;
            var parameters = new Dictionary<byte, object>
            {
                { LocalGameServer.RoomNameKey, roomName },
                { LocalGameServer.GamePropertiesKey, gameProperties },
                { LocalGameServer.LobbyPropertiesKey, roomOptions.CustomRoomPropertiesForLobby }
            };
            State = ClientState.Joining;
            return loadBalancingPeer.OpCustom(LocalGameServer.CreateGame, parameters, true);
        }

        public bool OpJoinRoom(string roomName, string[] expectedUsers = null)
        {
            if (!CanEnterRoom()) return false;
            State = ClientState.Joining;
            var parameters = new Dictionary<byte, object> { { LocalGameServer.RoomNameKey, roomName } };
            if (expectedUsers != null) parameters[LocalGameServer.ExpectedUsersKey] = expectedUsers;
            return loadBalancingPeer.OpCustom(LocalGameServer.JoinGame, parameters, true);
        }

        public bool OpLeaveRoom()
        {
            if (CurrentRoom == null || !loadBalancingPeer.IsConnected) return false;
            State = ClientState.Leaving;
            return loadBalancingPeer.OpCustom(LocalGameServer.Leave, new Dictionary<byte, object>(), true);
        }

        private bool CanEnterRoom()
        {
            return loadBalancingPeer.IsConnected && (State == ClientState.ConnectedToMaster || State == ClientState.JoinedLobby);
        }

        private void OpJoinLobby()
        {
            loadBalancingPeer.OpCustom(LocalGameServer.JoinLobby, new Dictionary<byte, object>(), true);
        }

        public virtual void DebugReturn(DebugLevel level, string message)
        {
            Debug.LogError(message);
        }

        /// <summary>
        /// This stub leaves the body empty, so the lobby's game-list events never fill RoomInfoList
        /// unless a subclass does it; the library's client updates RoomInfoList from those events
        /// itself.
        /// </summary>
        public virtual void OnEvent(EventData photonEvent)
        {
        }

        public virtual void OnStatusChanged(StatusCode statusCode)
        {
            if (statusCode == StatusCode.Connect)
            {
                State = ClientState.Authenticating;
                loadBalancingPeer.OpCustom(LocalGameServer.Authenticate, new Dictionary<byte, object>
                {
                    { LocalGameServer.AppIdKey, AppId },
                    { LocalGameServer.AppVersionKey, AppVersion },
                    { LocalGameServer.UserIdKey, UserId }
                }, true);
                return;
            }
            DisconnectedCause = statusCode;
            State = ClientState.Disconnected;
        }

        public virtual void OnOperationResponse(OperationResponse operationResponse)
        {
            if (State == ClientState.Disconnecting || State == ClientState.Disconnected) return;
            if (operationResponse.ReturnCode != 0)
            {
                if (State == ClientState.Joining) State = ClientState.JoinedLobby;
                return;
            }
            Dictionary<byte, object> parameters = operationResponse.Parameters;
            switch (operationResponse.OperationCode)
            {
                case LocalGameServer.Authenticate:
                    UserId = (string)parameters[LocalGameServer.UserIdKey];
                    State = ClientState.ConnectedToMaster;
                    OpJoinLobby();
                    break;
                case LocalGameServer.JoinLobby:
                    State = ClientState.JoinedLobby;
                    LobbyStatistics = new List<TypedLobbyInfo>
                    {
                        new TypedLobbyInfo
                        {
                            Name = TypedLobby.Default.Name,
                            RoomCount = (int)parameters[LocalGameServer.RoomCountKey],
                            PlayerCount = (int)parameters[LocalGameServer.PlayerCountKey]
                        }
                    };
                    break;
                case LocalGameServer.CreateGame:
                case LocalGameServer.JoinGame:
                    Server = ServerConnection.GameServer;
                    // The client keeps its one peer connection in this stub. The library's client
                    // instead disconnects from the master and connects to the game server named in
                    // the response before it enters the room.
                    GameServerAddress = MasterServerAddress;
                    CurrentRoom = new Room((string)parameters[LocalGameServer.RoomNameKey], (Hashtable)parameters[LocalGameServer.GamePropertiesKey]);
                    State = ClientState.Joined;
                    break;
                case LocalGameServer.Leave:
                    CurrentRoom = null;
                    Server = ServerConnection.MasterServer;
                    State = ClientState.ConnectedToMaster;
                    OpJoinLobby();
                    break;
            }
        }
    }
}
