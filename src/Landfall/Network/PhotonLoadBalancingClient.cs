/*
 * Wraps the Photon load-balancing client for the game. StartClient sets the master server address
 * and, once a Steam ticket arrives, connects with it; after that Run must be called repeatedly to
 * pump Service and the connection-problem timer. Room lists that arrive as events are merged into
 * RoomInfoList, and JoinFirstRoom filters that list to pick the fullest matching room or asks the
 * connector to create a room or retry. Operation responses drive the connector's matchmaking state
 * and the registered lobby callbacks, while gameplay events are routed by code to the assigned
 * PhotonServerHandler. Each received event resets the timeout counter, so a second of silence
 * flags a connection problem until the next event clears it.
 */
namespace Landfall.Network
{
	using ExitGames.Client.Photon;
	using ExitGames.Client.Photon.LoadBalancing;
	using System;
	using System.Collections.Generic;
	using TABGPhoton.Common;
	using UnityEngine;
	using EventCode = TABGPhoton.Common.EventCode;
	using OperationCode = TABGPhoton.Common.OperationCode;

	public class PhotonLoadBalancingClient : LoadBalancingClient
	{
		/// <summary>
		/// Seconds after a successful connect during which JoinFirstRoom schedules another search
		/// instead of creating a room when nothing matches.
		/// </summary>
		private readonly float TIME_BEFORE_USER_CAN_HOST = 10.0f;
		private const string APP_ID = "TABG TEST";
		public static readonly string APP_VERSION = "95d9a35b98f173145a62b8b254632c5f";
		/// <summary>
		/// Receives gameplay events and is set through AssignServerHandler. It may be null until
		/// then, and Run skips the timeout check while it is null.
		/// </summary>
		private PhotonServerHandler m_ServerHandler;
		private PhotonServerConnector m_ServerConnector;
		/// <summary>
		/// Multicast callback combined with += by AddOnConnectedToLobbyAction. OnOperationResponse
		/// fires it on authentication as well as on a successful lobby join.
		/// </summary>
		private Action m_OnConnectedToLobbyAction;
		private Action m_OnConnecionProblemAction;
		private Action<ConnectionError> m_OnConnectionToLobbyFailedAction;
		/// <summary>
		/// Seconds since the last event. OnEvent resets it and TickConnectionProblemTimer compares
		/// it with m_maxTimedOutValue, so one second without events raises a connection problem.
		/// </summary>
		private float m_timedOutCounter;
		private float m_maxTimedOutValue = 1f;
		/// <summary>
		/// Latch that makes OnConnectionProblem fire once per outage. The next event clears it and
		/// reports OnConnectionProblemSolved.
		/// </summary>
		private bool m_ConnectionProblem = false;
		
		private string m_IPAddress;
		public PhotonServerHandler PhotonServerHandler => m_ServerHandler;
		
		private const int PORT = 5055;
		/// <summary>
		/// Set only when Connect succeeds in ConnectWithTicket; until then Run does nothing.
		/// </summary>
		private bool m_Connected;
		/// <summary>
		/// Unscaled time of the successful connect, used as the base of the hosting delay in
		/// JoinFirstRoom.
		/// </summary>
		private float m_ConnectedSince;
		public PhotonLoadBalancingClient(PhotonServerConnector connector, string ip) : base()
		{
			m_ServerConnector = connector;
			m_IPAddress = ip;
		}

		public void AssignServerHandler(PhotonServerHandler handler)
		{
			m_ServerHandler = handler;
		}
		
		/// <summary>
		/// Without an initialized Steam session no ticket is requested, so ConnectWithTicket never
		/// runs and the client stays unconnected. The ticket handle is cancelled through the
		/// connected-to-lobby callback, which runs again on each later authentication or lobby
		/// join.
		/// </summary>
		public void StartClient()
		{
			AppId = APP_ID;
			AppVersion = APP_VERSION;
			// The fixed port is appended, so the master address is the given ip followed by :5055.
			MasterServerAddress = m_IPAddress + ":"+PORT;
			if (SteamManager.Initialized)
			{
				m_ServerConnector.RequestSteamTicket(ConnectWithTicket, out var handle);
				AddOnConnectedToLobbyAction(() =>
				{
					m_ServerConnector.CancelTicket(handle);
				});
			}
		}

		/// <summary>
		/// Callback for the requested Steam ticket. The ticket is passed to Connect as the
		/// authentication token, and the connect time is recorded for the hosting delay.
		/// </summary>
		void ConnectWithTicket(string ticket)
		{
			Debug.Log("Connecting with ticket: " + ticket +" :" + Time.frameCount);
			if (!Connect(MasterServerAddress, APP_ID, APP_VERSION, ticket,null))
			{
				DebugReturn(DebugLevel.ERROR, "Cant connect to: Master: " + MasterServerAddress);
			}
			else
			{
				m_Connected = true;
				m_ConnectedSince = Time.unscaledTime;
			}
		}
		/// <summary>
		/// The owner must call this each frame. Service sends queued operations and dispatches
		/// incoming traffic, which in turn runs OnEvent, OnStatusChanged and OnOperationResponse.
		/// </summary>
		public void Run()
		{
			if (m_Connected)
			{
				Service();
				if (m_ServerHandler != null)
				{
					TickConnectionProblemTimer();
				}
			}
		}

		/// <summary>
		/// Accumulates unscaled frame time. For example, at 60 frames per second the counter passes
		/// 1 after about 60 frames with no event, and OnConnectionProblem fires once.
		/// </summary>
		void TickConnectionProblemTimer()
		{
			m_timedOutCounter += Time.unscaledDeltaTime;
			if (m_timedOutCounter >= m_maxTimedOutValue)
			{
				if (!m_ConnectionProblem)
				{
					m_ConnectionProblem = true;
					m_ServerHandler.OnConnectionProblem();
				}
			}
		}
		
		/// <summary>
		/// Advertises match mode, game mode, a player count of 50 and the private flag as room
		/// properties, and lists the keys the lobby exposes. MaxPlayers 0 leaves the Photon room
		/// without a player cap. Returns only whether the request was sent; the outcome arrives
		/// later as a CreateGame operation response.
		/// </summary>
		public bool CreateRoom(MatchmakingSettings settings)
		{
			Hashtable cupsTable = new Hashtable(4);
            cupsTable.Add(TABGKeys.MATCHMODE_KEY, (byte) settings.MatchMode);
            cupsTable.Add(TABGKeys.GAMEMODE_KEY, (byte)settings.GameMode);
            // Stored as a boxed int, which JoinFirstRoom reads back with an int cast.
            cupsTable.Add(TABGKeys.PLAYER_COUNT_KEY, 50);
			cupsTable.Add(TABGKeys.PRIVATE_GAME_KEY, settings.IsPrivate);

			RoomOptions options = new RoomOptions();
			options.MaxPlayers = 0;
			options.CustomRoomProperties = cupsTable;
			options.CustomRoomPropertiesForLobby = new string[] {TABGKeys.MATCHMODE_KEY, TABGKeys.GAMEMODE_KEY, TABGKeys.PLAYER_COUNT_KEY, TABGKeys.ROOM_CODE_KEY, TABGKeys.PRIVATE_GAME_KEY};

			// A null room name lets the server assign one.
			var status = this.OpCreateRoom(null, options, TypedLobby.Default);
			
			Debug.Log("Creating Room: Sent Status: "+ (status ? "SUCCESS" : "FAILURE") + " HASH: "+cupsTable[TABGKeys.MATCHMODE_KEY]);
			return status;
		}

		/// <summary>
		/// users is passed through along with the name; the JoinRandomGame fallback fills it with
		/// team mates.
		/// </summary>
		public bool JoinRoom(string roomName, string[] users=null)
		{
			return OpJoinRoom(roomName, users);
		}

		public void JoinRoomWithCode(string code)
		{
		}

		/// <summary>
		/// Scans RoomInfoList for the open room with the most players that matches the match mode
		/// and game mode, is not blacklisted, has more than f free slots and passes the
		/// private-code check, then joins it. For example, with a 50-player room and f of 4, a room
		/// qualifies only with fewer than 46 players. When nothing qualifies, a code search reports
		/// GameNotFound; otherwise a room is created once the hosting delay has passed, or another
		/// search is scheduled in 5 seconds.
		/// </summary>
		public void JoinFirstRoom(int f, MatchmakingSettings settings, List<string> blackList)
		{
			int requiredSpace = f;
			int playersInChosenRoom = 0;
			string chosenRoomName = string.Empty;
			int num1 = 0;
			RoomInfo randomRoom = null;


			Debug.Log("Started searching for room: " + RoomInfoList.Count + " Rooms in region");

			var mm = (byte) settings.MatchMode;
			var gm = (byte) settings.GameMode;
			foreach (KeyValuePair<string, RoomInfo> roomInfo in RoomInfoList)
			{
				// Rooms without a match mode property are not filtered on it.
				if (roomInfo.Value.CustomProperties.ContainsKey(TABGKeys.MATCHMODE_KEY))
				{
					byte roomMM = (byte) roomInfo.Value.CustomProperties[TABGKeys.MATCHMODE_KEY];
					if (roomMM != mm)
					{
						Debug.Log("Match found but is not the same matchmode: Wanted: "+mm+" Got: "+roomMM);
						continue;
					}
				}

				if (roomInfo.Value.CustomProperties.ContainsKey(TABGKeys.GAMEMODE_KEY))
				{
					byte roomGM = (byte) roomInfo.Value.CustomProperties[TABGKeys.GAMEMODE_KEY];
					// A room game mode of 2 accepts any requested game mode.
					if(!(roomGM == gm || roomGM == 2))
					{
						Debug.Log("Match found but is not the same matchmode: Wanted: "+gm+" Got: "+roomGM);
						continue;
					}
				}
				else
				{
					// Rooms without a game mode property are accepted only when the requested mode
					// is 0.
					if ((byte) settings.GameMode != 0)
						continue;
				}

				if (roomInfo.Value.IsOpen)
				{
					int playerCount = roomInfo.Value.PlayerCount;
					string name =roomInfo.Value.Name;
					if (blackList.Contains(name))
					{
						continue;
					}
					// Default capacity used when the room lacks a player count property.
					int roomPlayerCount = 50;
					if (roomInfo.Value.CustomProperties.ContainsKey(TABGKeys.PLAYER_COUNT_KEY))
					{
						roomPlayerCount = (int) roomInfo.Value.CustomProperties[TABGKeys.PLAYER_COUNT_KEY];
					}
					else
					{
						Debug.LogError("MATCH DONT CONTAINS A PLAYERS KEY!");
						foreach (System.Collections.DictionaryEntry cp in roomInfo.Value.CustomProperties)
						{
							Debug.LogError(cp.Key);
						}
						
					}

					// The strict greater-than keeps the earlier room on ties and excludes empty
					// rooms, since the best count starts at 0.
					if (playerCount > playersInChosenRoom && playerCount < (roomPlayerCount - requiredSpace))
					{
						bool privateGame = false;
						if (roomInfo.Value.CustomProperties.ContainsKey(TABGKeys.PRIVATE_GAME_KEY))
						{
							privateGame = (bool) roomInfo.Value.CustomProperties[TABGKeys.PRIVATE_GAME_KEY];
						}

						// A private room needs a matching code. A public room is accepted for a
						// private search only if it carries a matching code. The room's code is
						// upper-cased before comparison, while the requested code is used as
						// given.
						if (privateGame)
						{
							if (string.IsNullOrEmpty(settings.PrivateCode))
							{
								continue;
							}

							if (roomInfo.Value.CustomProperties.ContainsKey(TABGKeys.ROOM_CODE_KEY))
							{
								if (((string) roomInfo.Value.CustomProperties[TABGKeys.ROOM_CODE_KEY]).ToUpper() != settings.PrivateCode)
								{
									continue;
								}
							}
							else
							{
								continue;
							}
						}
						else
						{
							if (settings.IsPrivate)
							{
								if (!roomInfo.Value.CustomProperties.ContainsKey(TABGKeys.ROOM_CODE_KEY))
								{
									continue;
								}

								if (((string) roomInfo.Value.CustomProperties[TABGKeys.ROOM_CODE_KEY]).ToUpper() !=
								    settings.PrivateCode)
								{
									continue;
								}
							}

						} 
						playersInChosenRoom = playerCount;
						chosenRoomName = name;
						randomRoom = roomInfo.Value;
						Debug.Log("Room: "+num1+" : PLayers: "+playerCount+" : "+randomRoom);
					}
					// Counts examined rooms for the log; rooms rejected by the code checks skip
					// the increment.
					num1++;
				}
			}
			
			if(randomRoom == null)
			{
				if (!string.IsNullOrEmpty(settings.PrivateCode))
				{
					
					// The callback is invoked without a null check, so a failure callback must be
					// registered before a code search.
					m_OnConnectionToLobbyFailedAction(ConnectionError.GameNotFound);
					return;
				}

				// Example: connected at 3 s with a delay of 10 s, a search at 12 s schedules a
				// retry and a search at 14 s creates a room.
				if (Time.unscaledTime > m_ConnectedSince + TIME_BEFORE_USER_CAN_HOST)
				{
					Debug.Log("No rooms was found: Creating.. ");
					m_ServerConnector.CreateRoom();
				}
				else
				{
					m_ServerConnector.RetrySearchForMatch(5f);
					return;
				}
			}
			else
			{
				// Only the send status is logged here; a successful join arrives as a JoinGame
				// response.
				var res = JoinRoom(chosenRoomName);
				Debug.Log("Joining room: "+chosenRoomName +" : "+playersInChosenRoom+ " : "+randomRoom.ToStringFull()+ " STATUS: "+res);
			}
		}

		/// <summary>
		/// Runs for each incoming event after the base client has handled it. Only some cases check
		/// for a missing server handler; the others call it directly. The early returns, taken only
		/// when no handler is assigned, skip the timeout reset at the end.
		/// </summary>
		public override void OnEvent(EventData networkEvent)
		{
			base.OnEvent(networkEvent);
			EventCode eventCode = (EventCode) networkEvent.Code;
			switch (eventCode)
			{
				case EventCode.PlayerMoved:
					if(m_ServerHandler == null)
						return;
					m_ServerHandler.EnquePlayerUpdate(networkEvent);
					break;
				case EventCode.PlayerConnected:
					Debug.Log("OnEventJoin");
					break;
				case EventCode.PlayerDisconnected:
					Debug.Log("OnEventLeave");
					break;
				case EventCode.RPCGotExcluded:
					Debug.Log("OnEventDisconnect");
					break;
				case EventCode.GameListUpdate:
				case EventCode.GameList:
					// A full GameList replaces the dictionary. A GameListUpdate merges into the
					// existing one, removing rooms flagged as removed and overwriting the rest by
					// name.
					if (networkEvent.Code == (int)EventCode.GameList)
					{
						RoomInfoList = new Dictionary<string, RoomInfo>();
						Debug.Log("Made new RoomInfoList: ");
					}
					Hashtable custom = (Hashtable) networkEvent[ParameterCode.GameList];
					foreach (var keyStr in custom.Keys)
					{
						RoomInfo room = new RoomInfo((string) keyStr, (Hashtable) custom[keyStr]);
						if (room.removedFromList)
						{
							RoomInfoList.Remove((string) keyStr);
							Debug.Log("RoomInfoList Update: Removed GameName: " + keyStr);
						}
						else
						{
							RoomInfoList[(string) keyStr] = room;
						}
					}

					// After merging, player counts are summed over all listed rooms and reported
					// to the connector as players online.
					int num = 0;
					foreach (KeyValuePair<string, RoomInfo> roomInfo in RoomInfoList)
					{
						num += roomInfo.Value.PlayerCount;
						Debug.Log("RoomInfoList Update: GameName: " + roomInfo.Value.Name);
					}
					m_ServerConnector.UpdatePlayersOnline(num);
					break;
				case EventCode.PlayerInitPosition:
					// Goes to the connector rather than the handler, so this event needs no
					// handler.
					m_ServerConnector.HandlePlayerRoomInit(networkEvent);
					break;
				case EventCode.PlayerJoined:
					if(m_ServerHandler == null)
						return;
					m_ServerHandler.HandlePlayerJoin(networkEvent);
					break;
				case EventCode.PlayerLeft:
					m_ServerHandler.HandlePlayerLeave(networkEvent);
					break;
				case EventCode.WeaponPickup:
					m_ServerHandler.HandleWeaponPickUp(networkEvent);
					break;
				case EventCode.PlayerTakenDamage:
					m_ServerHandler.HandlePlayerDamageEvent(networkEvent);
					break;
				case EventCode.CarTakenDamage:
					m_ServerHandler.HandleCarDamageEvent(networkEvent);
					break;
				case EventCode.Respawn:
					m_ServerHandler.HandlePlayerRespawn(networkEvent);
					break;
				case EventCode.RespawnFromBoss:
					m_ServerHandler.HandlePlayerRespawnFromBoss(networkEvent);
					break;
				case EventCode.Dropped:
					m_ServerHandler.HandleItemDrop(networkEvent);
					break;
				case EventCode.ItemThrown:
					m_ServerHandler.HandleItemThrow(networkEvent);
					break;
				case EventCode.SpawnWeapon:
					m_ServerHandler.HandleWeaponSpawn(networkEvent);
					break;
				case EventCode.DeathLoot:
					m_ServerHandler.HandlePlayerDeathLoot(networkEvent);
					break;
				case EventCode.GameStateChanged:
					if(m_ServerHandler == null)
						return;
					m_ServerHandler.HandleGameStateChange(networkEvent);
					break;
				case EventCode.ChangeWeapon:
					m_ServerHandler.HandlePlayerChangedWeapon(networkEvent);
					break;
				case EventCode.ServerShutdown:
					m_ServerHandler.HandleServerShutDown();
					break;
				case EventCode.ServerRestart:
					m_ServerHandler.HandleServerRestart(networkEvent);
					break;
				case EventCode.AllWeapons:
					m_ServerHandler.HandleAllWeapons(networkEvent);
					break;
				case EventCode.SeatAccept:
					m_ServerHandler.HandleSeatAccept(networkEvent);
					break;
				case EventCode.SpectatorForce:
					m_ServerHandler.HandleSpectatorForce(networkEvent);
					break;
				case EventCode.PingReceived:
					m_ServerHandler.HandlePingRecieved(networkEvent);
					break;
				case EventCode.MarkerReceived:
					m_ServerHandler.HandleMarkerRecieved(networkEvent);
					break;
				case EventCode.PlayerIsDead:
					m_ServerHandler.HandlePlayerDead(networkEvent);
					break;
				case EventCode.TeamDead:
					m_ServerHandler.HandleTeamDead(networkEvent);
					break;
				case EventCode.OnRingUpdate:
					m_ServerHandler.HandleRingUpdate(networkEvent);
					break;
				case EventCode.AirplaneDrop:
					m_ServerHandler.HandlePlayerAirplaneDrop(networkEvent);
					break;
				case EventCode.PlaneReady:
					m_ServerHandler.HandlePlaneUpdate(networkEvent);
					break;
				case EventCode.PlayerHasLanded:
					m_ServerHandler.HandlePlayerLand(networkEvent);
					break;
				case EventCode.AllPlayersAirplaneDrop:
					m_ServerHandler.HandleAllPlayersAirplaneDrop(networkEvent);
					break;
				case EventCode.ChunkSpawned:
					m_ServerHandler.HandleChunkEntry(networkEvent);
					break;
				case EventCode.OnReviveState:
					m_ServerHandler.HandleReviveState(networkEvent);
					break;
				case EventCode.OnPlayerEnteredChunk:
					m_ServerHandler.HandlePlayerEnteredChunk(networkEvent);
					break;
				case EventCode.ChunkDestroyed:
					m_ServerHandler.HandleChunkExit(networkEvent);
					break;
				case EventCode.MessageFeedback:
					m_ServerHandler.HandleChatMessageRecieved(networkEvent);
					 break;
				case EventCode.PlayerLeftChunk:
					m_ServerHandler.HandlePlayerLeftChunk(networkEvent);
					break;
				case EventCode.ChatMessageThrow:
					m_ServerHandler.HandleChatMessageThrow(networkEvent);
					break;
				case EventCode.OnHeal:
					m_ServerHandler.HandlePlayerHealed(networkEvent);
					break;
				case EventCode.PlayerHealthChange:
					m_ServerHandler.HandlePlayerHealthChange(networkEvent);
					break;
				case EventCode.PlayerEffect:
					m_ServerHandler.HandlePlayerEffect(networkEvent);
					break;
				case EventCode.ChangedGear:
					m_ServerHandler.HandlePlayerGearChange(networkEvent);
					break;
				case EventCode.PlayerFire:
					m_ServerHandler.HandlePlayerFire(networkEvent);
					break;
				case EventCode.PLayerRegisteredForChunkDrop:
					m_ServerHandler.HandlePlayerReg(networkEvent);
					break;
				case EventCode.RemoveLootFromMapWorld:
					m_ServerHandler.HandleLootRemovedFromMap(networkEvent);
					break;
				case EventCode.AntiCheat:
					m_ServerHandler.HandleACMessage(networkEvent);
					break;
				case EventCode.KickMessage:
					m_ServerHandler.HandleKickMessage(networkEvent);
					break;
				case EventCode.SoulDrop:
					m_ServerHandler.HandleSoulDrop(networkEvent);
					break;
				case EventCode.LootDrop:
					m_ServerHandler.HandleLootDrop(networkEvent);
					break;
				case EventCode.LootScores:
					m_ServerHandler.HandleScoresChanged(networkEvent);
					break;
				case EventCode.CatchPhrase:
				{
					m_ServerHandler.HandleCatchPhrase(networkEvent);
					break;
				}
				case EventCode.BlessingRecieved:
				{
					m_ServerHandler.HandleBlessingRecieved(networkEvent);
					break;
				}
				case EventCode.CurseCleansed:
					m_ServerHandler.HandleCurseCleansed(networkEvent);
					break;
				case EventCode.TakeDamage:
					m_ServerHandler.HandleTakeDamageEvent(networkEvent);
					break;
				case EventCode.SpellDrop:
					m_ServerHandler.HandleSpellDrop(networkEvent);
					break;
				case EventCode.SpellOpen:
					m_ServerHandler.HandleSpellDropOpened(networkEvent);
					break;
				case EventCode.SpawnProjectileSync:
					m_ServerHandler.HandleProjectileSyncEvent(networkEvent);
					break;
				case EventCode.FireSync:
					m_ServerHandler.HandlePlayerFireSyncReturn(networkEvent);
					break;
				case EventCode.GunPurchased:
					m_ServerHandler.HandlePlayerGunPurchase(networkEvent);
					break;
				case EventCode.BombPlanted:
					m_ServerHandler.HandleBombPlanted(networkEvent);
					break;
				case EventCode.MoneyChanged:
					m_ServerHandler.HandleMoneyChanged(networkEvent);
					break;
				case EventCode.BombStartDefuse:
					m_ServerHandler.HandleBombStartDefuse(networkEvent);
					break;
				case EventCode.BombRemoveDefuse:
					m_ServerHandler.HandleBombStopDefuse(networkEvent);
					break;
				case EventCode.PlayerLootRecieved:
					m_ServerHandler.HandlePlayerLootRecieved(networkEvent);
					break;
				case EventCode.GraveStoneSpawned:
					m_ServerHandler.HandleGraveStoneSpawned(networkEvent);
					break;
				case EventCode.MatchEndTransmittedByPlayer:
					m_ServerHandler.HandleNetworkPlayerTransmittedPackage(networkEvent);
					break;
			}

			// Any traffic reaching this point reports a flagged problem as solved and restarts the
			// timeout counter.
			if (m_ConnectionProblem)
			{
				m_ServerHandler.OnConnectionProblemSolved();
				m_ConnectionProblem = false;
			}
			m_timedOutCounter = 0;
		}


		/// <summary>
		/// Adds to the multicast failure callback, which is used for GameNotFound, BadApp and
		/// RoomCreationFailed.
		/// </summary>
		public void AddOnConnectectionToLobbyFailed(Action<ConnectionError> a)
		{
			m_OnConnectionToLobbyFailedAction += a;
		}
		public void AddOnConnectedToLobbyAction(Action a)
		{
			m_OnConnectedToLobbyAction += a;
		}

		/// <summary>
		/// On any of the four disconnect statuses, if the last server was the game server and the
		/// state is Disconnected, the anti-cheat session is closed. Other statuses get only base
		/// handling.
		/// </summary>
		public override void OnStatusChanged(StatusCode statusCode)
		{
			base.OnStatusChanged(statusCode);
			switch (statusCode)
			{
				case StatusCode.Disconnect:
				case StatusCode.TimeoutDisconnect:
				case StatusCode.DisconnectByServer:
				case StatusCode.DisconnectByServerUserLimit:
					{
						if (Server == ServerConnection.GameServer)
						{
							if (State == ClientState.Disconnected)
							{
								AntiCheatClient.CloseSession();
							}
						}

						break;
					}
			}
		}

		public override void OnOperationResponse(OperationResponse operationResponse)
		{
			base.OnOperationResponse(operationResponse);
			short returnCode = operationResponse.ReturnCode;
			Debug.Log("Operation recieved: " + (OperationCode) operationResponse.OperationCode + " : " + returnCode);
			OperationCode operationCode = (OperationCode) operationResponse.OperationCode;
			switch (operationCode)
			{
				case OperationCode.Join:
				{
					Debug.Log("OperationJoined");
					break;
				}
				case OperationCode.Leave:
				{
					Debug.Log("OperationLeft");
					break;
				}
				// Authentication also fires the connected callbacks, so they can run once here and
				// again on the lobby join.
				case OperationCode.Authenticate:
				case OperationCode.AuthenticateOnce:
				{
					if (m_OnConnectedToLobbyAction != null)
					{
						m_OnConnectedToLobbyAction();
					}

					break;
				}
				// A non-zero return code is reported as BadApp. On success the connector is told
				// the region is connected, and then the connected callbacks run.
				case OperationCode.JoinLobby:
				{
					returnCode = operationResponse.ReturnCode;
					if (returnCode != 0)
					{
						m_OnConnectionToLobbyFailedAction(ConnectionError.BadApp);
					}
					else
					{
						Debug.Log("Joined Master Server: " + MasterServerAddress);
						foreach (TypedLobbyInfo lobbyStatistic in LobbyStatistics)
						{
							Debug.Log("Game Server: " + lobbyStatistic.Name + " Room Count: " + lobbyStatistic.RoomCount +
							          " Players: " + lobbyStatistic.PlayerCount);
						}

						m_ServerConnector.ConnectedToRegion();
						if (m_OnConnectedToLobbyAction != null)
						{
							m_OnConnectedToLobbyAction();
						}
					}

					break;
				}
				case OperationCode.LeaveLobby:
				{
					Debug.Log("OperationLeftLobby");

					break;
				}
				// On success the connector switches to Created and requests initialization; a
				// successful join makes the same two calls.
				case OperationCode.CreateGame:
				{
					returnCode = operationResponse.ReturnCode;
					if (returnCode != 0)
					{
						Debug.LogError("Failed to create room! " + operationResponse.DebugMessage);
						m_OnConnectionToLobbyFailedAction(ConnectionError.RoomCreationFailed);
					}
					else
					{
						foreach (TypedLobbyInfo lobbyStatistic in LobbyStatistics)
						{
							Debug.Log("Game Server: " + lobbyStatistic.Name + " Room Count: " + lobbyStatistic.RoomCount +
							          " Players: " + lobbyStatistic.PlayerCount);
						}

						Debug.Log("Created Room: " + GameServerAddress + " Master: " + MasterServerAddress+"RoomName: "+CurrentRoom.Name);

						m_ServerConnector.UpdateMatchmakingState(JoinState.Created);
						m_ServerConnector.RequestInit();
					}

					break;
				}
				// A failed join creates a room unless CheckRejoiningFailed returns true.
				case OperationCode.JoinGame:
				{
					if (returnCode != 0)
					{
						Debug.Log("Joined game failed: Creating");
						if (!m_ServerConnector.CheckRejoiningFailed())
						{
							m_ServerConnector.CreateRoom();
						}
					}
					else
					{
						if (CurrentRoom != null)
						{
							Debug.Log("Is Open: " + CurrentRoom.IsOpen);
							Debug.Log("Is Visible: " + CurrentRoom.IsVisible);
							Debug.Log("Blaa: " + CurrentRoom.MaxPlayers);
							Debug.Log("GameMode: " + CurrentRoom.CustomProperties[TABGKeys.GAMEMODE_KEY]);
						}

						Debug.Log("Joined Game!!"+GameServerAddress);
						m_ServerConnector.UpdateMatchmakingState(JoinState.Joined);
						m_ServerConnector.RequestInit();

						if (CurrentRoom != null)
						{
							Debug.Log("Players: " + CurrentRoom.PlayerCount);
						}
					}

					break;
				}
				// Falls back to the first listed room with space for the team: one slot with no
				// team mates, otherwise one per mate, under a cap of 40. For example, three mates
				// and a room of 38 players leave 2 free slots, so that room is skipped. If no room
				// fits, or the list is empty, a room is created.
				case OperationCode.JoinRandomGame:
				{
					if (operationResponse.ReturnCode != 0)
					{
						if (this.RoomInfoList.Count > 0)
						{
							Debug.LogError("Joinrandom room failed but there are rooms?");
							int index = 1;
							
							foreach (KeyValuePair<string, RoomInfo> roomInfo in RoomInfoList)
							{
								Debug.Log(index + " Rooms free: " + roomInfo.Key +" : "+roomInfo.Value.ToStringFull());
								var m = m_ServerConnector.GetTeamMates();
								int l = m.Length == 0 ? 1 : m.Length;
								if (40 - roomInfo.Value.PlayerCount >= l)
								{
									JoinRoom(roomInfo.Key, m);
									return;
								}

								index++;
							}

							m_ServerConnector.CreateRoom();
						}
						else
						{
							Debug.Log("Random room joined failed, creating room");
							m_ServerConnector.CreateRoom();
						}
					}

					break;
				}
			}
		}


		private void OnApplicationQuit()
		{
			Disconnect();

		}
	}
}
