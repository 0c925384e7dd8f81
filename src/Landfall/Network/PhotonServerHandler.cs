/*
 * Runs the client side of a networked match. Awake takes the connected Photon client and the
 * room's game mode, registers itself with the client, anti-cheat and a new ClientGameHandler,
 * destroys cars and pickups already in the scene, and creates the player, team, weapon and car
 * collections; Start then asks the server for the world state. Each frame Update pumps the Photon
 * client, the game handler and the queued player updates, spawns at most one pending weapon and
 * handles spectator keys. LateUpdate turns a disconnect the player did not ask for into a menu
 * error. UI code subscribes through the Add methods to delegates that fire as players, teams and
 * placements change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using PlayFab;
using TABGPhoton.Common;
using UnityEngine;

namespace Landfall.Network
{
    public partial class PhotonServerHandler : MonoBehaviour
    {
        /// <summary>
        /// Static handle to the handler, set in Awake; the handler that woke most recently replaces
        /// any earlier one.
        /// </summary>
        public static PhotonServerHandler instance;

        [SerializeField]
        private GameObject m_PlayerObject;

        [SerializeField]
        private GameObject m_SpectatorScreen;

        private GameObject m_SpawnedSpectatorScreen;

        /// <summary>
        /// Holds the single ring. SpawnRing refuses to create a second one while this is set, and
        /// SyncRing and GiveRingNewState dereference it, so they need a ring spawned first.
        /// </summary>
        private TheRing m_SpawnedRing;

        private Dropper m_SpawnedPlane;

        [SerializeField]
        private GameObject m_SpellDrop;

        [SerializeField]
        private Pickup m_SoulDrop;

        [SerializeField]
        private Pickup m_BombDrop;

        [SerializeField]
        private GameObject m_BombPlantedDrop;

        [SerializeField]
        private GameObject m_TheRing;

        [SerializeField]
        private GameObject m_Plane;

        [SerializeField]
        private Material m_enemyMaterial;

        [SerializeField]
        private GameObject m_BombExplosion;

        [SerializeField]
        private GameObject m_PlayerGraveStone;

        private GameObject m_SpawnedPlayer;

        private LootDatabase m_LootDatabase;

        private CarDatabase m_CarDatabase;

        private CurseDatabase m_CurseDatabase;

        private TABGMaterialDatabase m_MaterialDatabase;

        private LoadMainWorldSubScenesAsync m_SubScenesManager;

        private TeamMateNames m_TeammateNames;

        /// <summary>
        /// Copied in Awake from the soul and bomb prefabs' item indices, so other code can compare
        /// item indices against these statics without holding the prefabs.
        /// </summary>
        public static int SOUL_ITEM_INDEX;

        public static int BOMB_ITEM_INDEX;

        public static int BOMB_PLANTED_ITEM_INDEX;

        /// <summary>
        /// Non-null means the local view is spectating; IsSpectating and the arrow-key handling in
        /// Update depend on it.
        /// </summary>
        private TABGPlayerClient m_SpectatingPlayer;

        /// <summary>
        /// Teams that still have players. AddTeam puts players in, and RemovePlayerFromTeam drops a
        /// team once its last player leaves.
        /// </summary>
        private TeamStandings m_TeamsAlive;

        /// <summary>
        /// A player is removed from whichever of the alive or dead lists holds it (see
        /// RemovePlayer); AllPlayers lists the alive players first, then the dead.
        /// </summary>
        private List<TABGPlayerClient> m_AlivePlayers;

        private List<TABGPlayerClient> m_DeadPlayers;

        /// <summary>
        /// Networked pickups, looked up by network index through FindWeapon. Both spawn paths drop
        /// any entry already found for the index they spawn and destroy its pickup object.
        /// </summary>
        private List<NetworkGun> m_Weapons;

        private List<TABGCarClient> m_Cars;

        private bool m_Inited;

        private bool m_HasJumped;

        private ClientGameHandler m_GameHandler;

        /// <summary>
        /// Event delegates below are built up with Delegate.Combine by the Add methods and are
        /// checked for null before they are invoked.
        /// </summary>
        private Action<TABGPlayerClient> m_OnPlayerSpawnedAction;

        private Action m_OnPlayersUpdatedAction;

        private Action m_OnTeamsUpdatedAction;

        private Action m_OnTeamMatesUpdatedAction;

        private Action m_OnTeamScoresChangedAction;

        private Action m_OnTeamBoardChangedAction;

        private Action<float> m_ShowScoreBoardForSecondsAction;

        private Action<byte, byte> m_OnShowPlacementAction;

        private Action<string> m_OnGameEndAction;

        private Action<string, int> m_OnKillAction;

        private Action<string> m_OnGlobalFeedAction;

        private Action<TABGPlayerClient, TABGPlayerClient, int> m_OnKillFeedAction;

        private Action m_OnSpectatorChangedAction;

        private Action<TABGPlayerClient, string> m_OnChatMessageRecieved;

        /// <summary>
        /// Static and taken from PhotonServerConnector.Client in Awake; Update services it every
        /// frame through Run.
        /// </summary>
        private static PhotonLoadBalancingClient m_Client;

        /// <summary>
        /// Built in Awake with HandlePlayerUpdate as its callback and drained once per frame in
        /// Update.
        /// </summary>
        private ClientUpdateQueueHandler m_UpdateHandlerQueue;

        private string m_RoomName;

        private bool m_ShowDebug;

        private int framesToLog;

        /// <summary>
        /// Set by HandleKickMessage so that LateUpdate skips the disconnect menu error and
        /// analytics event; Disconnect still runs.
        /// </summary>
        private bool m_wasKicked;

        private float m_LastTimeStamp;

        private GameObject m_PlantedBomb;

        public Material EnemyMaterial => m_enemyMaterial;

        public GameObject PlayerObject => m_PlayerObject;

        /// <summary>
        /// Returns a new array each call, so callers can change it without touching the alive list.
        /// </summary>
        public TABGPlayerClient[] Players => m_AlivePlayers.ToArray();

        public TABGPlayerClient[] AllPlayers
        {
            get
            {
                // Copies the alive list first, so the alive and dead lists themselves are never
                // changed by this getter.
                List<TABGPlayerClient> list = new List<TABGPlayerClient>(m_AlivePlayers);
                list.AddRange(m_DeadPlayers);
                return list.ToArray();
            }
        }

        public bool IsSpectating => m_SpectatingPlayer != null;

        public TABGPlayerClient SpectatingPlayer => m_SpectatingPlayer;

        public bool GameEnded
        {
            get;
            private set;
        }

        public TABGPlayerClient LocalPlayer
        {
            get;
            private set;
        }

        public bool DidSelfLeave
        {
            get;
            private set;
        }

        public GameMode CurrentGameMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads CurrentRoom straight away, so this handler must only be created once the client is
        /// inside a room.
        /// </summary>
        private void Awake()
        {
            instance = this;
            // Makes game time run at normal speed when the match starts.
            Time.timeScale = 1f;
            m_Client = PhotonServerConnector.Client;
            // Uses the room's game mode property when present and falls back to BattleRoyale when
            // the key is missing.
            if (m_Client.CurrentRoom.CustomProperties.ContainsKey(TABGKeys.GAMEMODE_KEY))
            {
                CurrentGameMode = (GameMode)m_Client.CurrentRoom.CustomProperties[TABGKeys.GAMEMODE_KEY];
            }
            else
            {
                CurrentGameMode = GameMode.BattleRoyale;
            }
            m_RoomName = m_Client.CurrentRoom.Name;
            PhotonServerConnector.LastRoom = m_RoomName;
            PhotonServerConnector.StopNetworkThread();
            // After the connector's network thread is stopped, this handler becomes the client's
            // receiver; incoming traffic is then processed only when Update calls m_Client.Run.
            m_Client.AssignServerHandler(this);
            // Clears cars (except those flagged DONT_DELETE_ME) and every pickup already in the
            // scene before any networked ones are spawned.
            DeleteObjects();
            AntiCheatClient.SetServerHandler(this);
            m_GameHandler = new ClientGameHandler(this);
            m_LootDatabase = LootDatabase.Instance;
            m_CarDatabase = CarDatabase.Instance;
            m_CurseDatabase = CurseDatabase.Instance;
            m_MaterialDatabase = TABGMaterialDatabase.Instance;
            m_AlivePlayers = new List<TABGPlayerClient>();
            m_DeadPlayers = new List<TABGPlayerClient>();
            m_TeamsAlive = new TeamStandings();
            m_Weapons = new List<NetworkGun>();
            m_Cars = new List<TABGCarClient>();
            m_UpdateHandlerQueue = new ClientUpdateQueueHandler(HandlePlayerUpdate);
            m_SubScenesManager = UnityEngine.Object.FindObjectOfType<LoadMainWorldSubScenesAsync>();
            Player.spectatingPlayer = null;
            // Cached as statics so other code can compare item indices against them.
            SOUL_ITEM_INDEX = m_SoulDrop.m_itemIndex;
            BOMB_ITEM_INDEX = m_BombDrop.m_itemIndex;
        }

        private void Start()
        {
            // Runs after Awake has set m_Client and the collections, so replies to the world-state
            // request find everything ready.
            RequestInit();
        }

        private void Update()
        {
            // A frame of more than five real seconds is logged as a freeze, along with its frame
            // number.
            if (Time.unscaledDeltaTime > 5f)
            {
                Debug.Log("FREEZE FRAME DETECTED:    FRAME: " + Time.frameCount + " DELTA: " + Time.unscaledDeltaTime);
            }
            // The client runs first so that events received this frame are dispatched before the
            // game handler and the queued player updates run.
            m_Client.Run();
            m_GameHandler.Run();
            m_UpdateHandlerQueue.Run();
            // The break spawns at most one pending weapon per frame, which spreads instantiation
            // over frames. The stub is only recorded here because removing from the dictionary
            // while enumerating it would invalidate the enumerator.
            foreach (KeyValuePair<int, WeaponStub> item in m_weaponsToSpawn)
            {
                WeaponStub weaponStub = item.Value;
                SpawnWeapon(weaponStub.UniqueIdentifier, weaponStub.Index, weaponStub.Quantity, weaponStub.SpawnPosition);
                m_weaponsSpawnedThisFrame.Add(weaponStub);
                break;
            }
            for (int num = m_weaponsSpawnedThisFrame.Count - 1; num >= 0; num--)
            {
                // Removes the entry using the stub's Index as the dictionary key.
                m_weaponsToSpawn.Remove(m_weaponsSpawnedThisFrame[num].Index);
                m_weaponsSpawnedThisFrame.RemoveAt(num);
            }
            if (IsSpectating)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    // In Deception mode, spectator cycling is limited to the scoring team. Right
                    // arrow searches forward (Additive) and left arrow searches backward.
                    bool onlyScoringTeam = CurrentGameMode == GameMode.Deception;
                    SearchForNewSpectator(Additive: true, onlyScoringTeam);
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    bool onlyScoringTeam2 = CurrentGameMode == GameMode.Deception;
                    SearchForNewSpectator(Additive: false, onlyScoringTeam2);
                }
            }
            // The H key logs traffic counters, but only when traffic statistics are enabled on the
            // peer.
            if (m_Client.loadBalancingPeer.TrafficStatsEnabled && Input.GetKeyDown(KeyCode.H))
            {
                Debug.Log("IN : " + m_Client.loadBalancingPeer.TrafficStatsIncoming);
                Debug.Log("OUT: " + m_Client.loadBalancingPeer.TrafficStatsOutgoing);
            }
        }

        private void LateUpdate()
        {
            // Checked every frame. A disconnect the player caused (DidSelfLeave) is ignored here.
            // A kicked player skips the error and analytics, and every other disconnect sets
            // MenuError.Disconnect and reports the room name before Disconnect(false) runs.
            if (m_Client.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Disconnected)
            {
                if (!DidSelfLeave)
                {
                    Debug.Log("Disconnected! " + m_Client.DisconnectedCause);
                    if (!m_wasKicked)
                    {
                        PhotonServerConnector.MenuError = MenuError.Disconnect;
                        var result = UnityEngine.Analytics.AnalyticsEvent.Custom("ServerDisconnect", new Dictionary<string, object>
                        {
                            { "ID", m_RoomName }
                        });
                        Debug.Log("Sent analytics: " + result);
                    }
                    Disconnect(false);
                }
            }
        }

        private void RequestInit()
        {
            // Sends a sub-op 218 event whose data is a one-byte array holding the local player
            // index, passing true as the final flag of SendMessageToServer.
            byte playerIndex = PhotonServerConnector.PlayerIndex;
            Debug.Log("Requesting WorldState! " + m_Client.UserId);
            byte[] recievers = new byte[1] { playerIndex };
            Dictionary<byte, object> customEventContent = new Dictionary<byte, object>
        {
            { ParameterCode.SubOpCode, (byte)218 },
            { ParameterCode.Data, recievers }
        };
            SendMessageToServer(OperationCode.EVENT, customEventContent, true);
        }

        private void DeleteObjects()
        {
            // Iterates backwards and destroys objects, which Unity carries out at the end of the
            // frame. Cars flagged DONT_DELETE_ME are the only scene objects kept.
            Car[] array = UnityEngine.Object.FindObjectsOfType<Car>();
            for (int num = array.Length - 1; num >= 0; num--)
            {
                if (!array[num].DONT_DELETE_ME)
                {
                    UnityEngine.Object.Destroy(array[num].gameObject);
                }
            }
            Pickup[] array2 = UnityEngine.Object.FindObjectsOfType<Pickup>();
            for (int num2 = array2.Length - 1; num2 >= 0; num2--)
            {
                UnityEngine.Object.Destroy(array2[num2].gameObject);
            }
        }

        private void SearchForSeats()
        {
            // Gives each seat found its position in the returned array as its network index, from
            // 0 to Length - 1.
            Seat[] array = UnityEngine.Object.FindObjectsOfType<Seat>();
            for (int i = 0; i < array.Length; i++)
            {
                array[i].SetNetworkIndex(i);
            }
        }

        public TeamWrapper GetLocalTeam()
        {
            // Needs LocalPlayer to be spawned first; the result can be null when the local group
            // has no team entry.
            return m_TeamsAlive.GetTeamWithIndex(LocalPlayer.GroupIndex);
        }

        public TeamStandings GetTeamStandings()
        {
            return m_TeamsAlive;
        }

        public TeamWrapper GetPlayersInTeam(byte teamIndex)
        {
            return m_TeamsAlive.GetTeamWithIndex(teamIndex);
        }

        public TABGPlayerClient GetPlayer(byte index)
        {
            // Searches only alive players, so a dead or unknown index gives null.
            return m_AlivePlayers.Find((TABGPlayerClient p) => p.PlayerIndex == index);
        }

        public int GetTeamsAlive()
        {
            return m_TeamsAlive.GetNumberOfTeams();
        }

        public int GetPlayersAlive()
        {
            return m_AlivePlayers.Count;
        }

        /// <summary>
        /// Chat is the only callback with a matching Remove method.
        /// </summary>
        public void AddOnChatMessagerecievedAction(Action<TABGPlayerClient, string> a)
        {
            m_OnChatMessageRecieved = (Action<TABGPlayerClient, string>)Delegate.Combine(m_OnChatMessageRecieved, a);
        }

        public void RemoveOnChatMessagerecievedAction(Action<TABGPlayerClient, string> a)
        {
            m_OnChatMessageRecieved = (Action<TABGPlayerClient, string>)Delegate.Remove(m_OnChatMessageRecieved, a);
        }

        /// <summary>
        /// Adds the subscriber to the team-board delegate, which AddTeam and RemovePlayerFromTeam
        /// fire.
        /// </summary>
        public void AddOnScoresChangedAction(Action a)
        {
            m_OnTeamBoardChangedAction = (Action)Delegate.Combine(m_OnTeamBoardChangedAction, a);
        }

        public void AddOnSpectatorChangedAction(Action a)
        {
            m_OnSpectatorChangedAction = (Action)Delegate.Combine(m_OnSpectatorChangedAction, a);
        }

        public void AddOnTeamScoresChanged(Action a)
        {
            m_OnTeamScoresChangedAction = (Action)Delegate.Combine(m_OnTeamScoresChangedAction, a);
        }

        public void AddOnTeamMatesChangedAction(Action a)
        {
            m_OnTeamMatesUpdatedAction = (Action)Delegate.Combine(m_OnTeamMatesUpdatedAction, a);
        }

        public void AddOnPlayerSpawnedAction(Action<TABGPlayerClient> a)
        {
            m_OnPlayerSpawnedAction = (Action<TABGPlayerClient>)Delegate.Combine(m_OnPlayerSpawnedAction, a);
        }

        public void AddOnPlayersUpdatedAction(Action a)
        {
            m_OnPlayersUpdatedAction = (Action)Delegate.Combine(m_OnPlayersUpdatedAction, a);
        }

        public void AddOnTeamsUpdatedAction(Action a)
        {
            m_OnTeamsUpdatedAction = (Action)Delegate.Combine(m_OnTeamsUpdatedAction, a);
        }

        public void AddOnGlobalFeedChangedAction(Action<string> a)
        {
            m_OnGlobalFeedAction = (Action<string>)Delegate.Combine(m_OnGlobalFeedAction, a);
        }

        public void AddOnKillFeedChangedAction(Action<TABGPlayerClient, TABGPlayerClient, int> a)
        {
            m_OnKillFeedAction = (Action<TABGPlayerClient, TABGPlayerClient, int>)Delegate.Combine(m_OnKillFeedAction, a);
        }

        public void AddOnKillEvent(Action<string, int> a)
        {
            m_OnKillAction = (Action<string, int>)Delegate.Combine(m_OnKillAction, a);
        }

        public void AddShowScoreBoardAction(Action<float> a)
        {
            m_ShowScoreBoardForSecondsAction = (Action<float>)Delegate.Combine(m_ShowScoreBoardForSecondsAction, a);
        }

        public void AddOnGameEnd(Action<string> a)
        {
            m_OnGameEndAction = (Action<string>)Delegate.Combine(m_OnGameEndAction, a);
        }

        public void AddOnPlacementGiven(Action<byte, byte> a)
        {
            m_OnShowPlacementAction = (Action<byte, byte>)Delegate.Combine(m_OnShowPlacementAction, a);
        }

        private void UpdateDebug()
        {
            // Applies the m_ShowDebug flag to alive players only; dead players keep their current
            // debug state.
            int count = m_AlivePlayers.Count;
            for (int i = 0; i < count; i++)
            {
                TABGPlayerClient tABGPlayerClient = m_AlivePlayers[i];
                if (m_ShowDebug)
                {
                    tABGPlayerClient.ShowDebug();
                }
                else
                {
                    tABGPlayerClient.HideDebug();
                }
            }
        }

        /// <summary>
        /// Copies the sizes, speeds and base time into a closure and creates the ring from a
        /// coroutine with zero delay, so it is built after the coroutine's first yield rather than
        /// inside this call.
        /// </summary>
        public void SpawnRingIn(RingSettings settings)
        {
            _ = settings.SpawnWaitTime;
            float[] sizes = settings.Sizes;
            float[] speeds = settings.Speeds;
            float baseTime = settings.BaseTime;
            Action p = delegate
            {
                SpawnRing(sizes, speeds, baseTime);
            };
            StartCoroutine(WaitThen(0f, p));
        }

        private void SpawnRing(float[] sizes, float[] speeds, float baseTime)
        {
            // A second spawn logs an error and keeps the existing ring unchanged.
            if (m_SpawnedRing != null)
            {
                Debug.LogError("Trying to spawn several rings, not allowed...");
                return;
            }
            m_SpawnedRing = UnityEngine.Object.Instantiate(m_TheRing).GetComponent<TheRing>();
            m_SpawnedRing.ringSizes = sizes;
            m_SpawnedRing.ringSpeeds = speeds;
            m_SpawnedRing.SetBaseTime(baseTime);
            // When the ring reports death, OnRingDeath tells the server about it.
            m_SpawnedRing.AddOnRingDeathAction(OnRingDeath);
        }

        /// <summary>
        /// Uses real time, so the delay is not affected by Time.timeScale.
        /// </summary>
        private System.Collections.IEnumerator WaitThen(float t, Action p)
        {
            yield return new WaitForSecondsRealtime(t);
            p();
        }

        /// <summary>
        /// Yields once per frame `frames` times; with zero it runs p during StartCoroutine itself.
        /// </summary>
        private System.Collections.IEnumerator WaitFramesThen(int frames, Action p)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            p();
        }

        private Car GetCarPrefab(int carIndex)
        {
            CarDataEntry dataEntry = m_CarDatabase.GetDataEntry(carIndex);
            // An entry whose Index is int.MinValue marks a missing car, and the method returns
            // null for it.
            if (dataEntry.Index == int.MinValue)
            {
                return null;
            }
            return dataEntry.prefab.GetComponent<Car>();
        }

        private Car SpawnCar(int carIndex, Vector3 carPos, Quaternion carRot)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(m_CarDatabase.GetDataEntry(carIndex).prefab, carPos, carRot);
            Car component = gameObject.GetComponent<Car>();
            // Shifts the root by its offset from mainRig so that the rig, not the root, ends at
            // carPos. For example, with the car placed at (10,0,0) and the rig one unit above, the
            // root moves to (10,-1,0) and the rig lands at (10,0,0).
            gameObject.transform.position += gameObject.transform.position - component.mainRig.position;
            return component;
        }

        private GameObject SpawnItem(int type, int index, int quantity, Vector3 pos)
        {
            // Removes every existing weapon with this network index and destroys its pickup object
            // before the new item is created.
            for (NetworkGun networkGun = FindWeapon(index); networkGun != null; networkGun = FindWeapon(index))
            {
                Debug.Log("Duplicate Weapon " + index);
                m_Weapons.Remove(networkGun);
                if (networkGun.PickUpGun)
                {
                    UnityEngine.Object.Destroy(networkGun.PickUpGun.gameObject);
                }
            }
            GameObject gameObject = UnityEngine.Object.Instantiate(m_LootDatabase.GetDataEntry(type).prefab);
            if (gameObject == null)
            {
                Debug.LogError("Cannot find loot with ID: " + type);
                return null;
            }
            // Items spawned here are kinematic. Unlike SpawnWeapon, this path does not check the
            // item index, call SpawnStrip or attach a sync watcher.
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.transform.position = pos;
            Pickup component = gameObject.GetComponent<Pickup>();
            component.m_quanitity = quantity;
            component.InitNetworkIndex(index);
            NetworkGun item = new NetworkGun(component, index, type);
            m_Weapons.Add(item);
            return gameObject;
        }

        private void ActivateAllWeapons()
        {
            // Reactivates each tracked pickup's GameObject, which requires every entry to still
            // have a pickup.
            foreach (NetworkGun weapon in m_Weapons)
            {
                weapon.PickUpGun.gameObject.SetActive(value: true);
            }
        }

        /// <summary>
        /// If the visual car still exists, only its seats are refreshed; otherwise a new car is
        /// spawned at the origin and bound to the tracked car.
        /// </summary>
        private void RespawnVisualCar(TABGCarClient oldCar)
        {
            if (oldCar.CarReference != null)
            {
                Seat[] componentsInChildren = oldCar.CarReference.GetComponentsInChildren<Seat>();
                oldCar.UpdateSeats(componentsInChildren);
                return;
            }
            Car car = SpawnCar(oldCar.CarIdentifier, Vector3.zero, Quaternion.identity);
            oldCar.UpdateVisualCar(car);
            Seat[] componentsInChildren2 = car.GetComponentsInChildren<Seat>();
            oldCar.UpdateSeats(componentsInChildren2);
        }

        /// <summary>
        /// Finds the tracked car by CarIndex. It logs an error and returns null when the car is not
        /// in m_Cars, and spawns a new visual at the given pose only when none exists.
        /// </summary>
        private TABGCarClient RespawnVisualCar(int index, Vector3 pos, Quaternion rot, float health)
        {
            TABGCarClient tABGCarClient = m_Cars.Find((TABGCarClient c) => c.CarIndex == index);
            if (tABGCarClient == null)
            {
                Debug.LogError("Cant find car to replicate: " + index);
                return null;
            }
            if (tABGCarClient.CarReference != null)
            {
                Seat[] componentsInChildren = tABGCarClient.CarReference.GetComponentsInChildren<Seat>();
                tABGCarClient.UpdateSeats(componentsInChildren);
                return tABGCarClient;
            }
            Car car = SpawnCar(tABGCarClient.CarIdentifier, pos, rot);
            tABGCarClient.UpdateVisualCar(car);
            Seat[] componentsInChildren2 = car.GetComponentsInChildren<Seat>();
            tABGCarClient.UpdateSeats(componentsInChildren2);
            return tABGCarClient;
        }

        private void SpawnGraveStone(string playerName, Vector3 position, string deathPhrase, int kills)
        {
        }

        /// <summary>
        /// Returns null without logging when the database has no entry for the type.
        /// </summary>
        private GameObject SpawnWeapon(int type, int index, int quantity, Vector3 pos)
        {
            if (!m_LootDatabase.HasDataEntry(type))
            {
                return null;
            }
            GameObject gameObject = UnityEngine.Object.Instantiate(m_LootDatabase.GetDataEntry(type).prefab);
            if (gameObject == null)
            {
                Debug.LogError("Cannot find loot with ID: " + type);
                return null;
            }
            gameObject.transform.position = pos;
            Pickup component = gameObject.GetComponent<Pickup>();
            component.InitNetworkIndex(index);
            // A prefab whose item index differs from the requested type is logged and overwritten,
            // so the pickup reports the type the server sent.
            if (component.m_itemIndex != type)
            {
                Debug.LogError("Item index is wrong, Is: " + component.m_itemIndex + " Excpecting: " + type);
                component.m_itemIndex = type;
            }
            component.m_quanitity = quantity;
            component.SpawnStrip();
            // Pickups marked for network sync get a ProjectileSyncWatcher initialised with the
            // same network index.
            if (component.NetworkSyncThis)
            {
                component.gameObject.FetchComponent<ProjectileSyncWatcher>().Init(index, true);
            }
            NetworkGun networkGun = new NetworkGun(component, index, type);
            // Searches before the new gun is added, so it can only find an older entry for this
            // index, which is then dropped and its object destroyed.
            NetworkGun networkGun2 = FindWeapon(index);
            if (networkGun2 != null)
            {
                m_Weapons.Remove(networkGun2);
                if (networkGun2.PickUpGun)
                {
                    UnityEngine.Object.Destroy(networkGun2.PickUpGun.gameObject);
                }
            }
            m_Weapons.Add(networkGun);
            return gameObject;
        }

        public void RemoveSyncWatcher(int index)
        {
            // A missing index is a no-op.
            if (m_ProjectileSyncInPlay.ContainsKey(index))
            {
                m_ProjectileSyncInPlay.Remove(index);
            }
        }

        public void AddSyncWatcher(ProjectileSyncWatcher watcher)
        {
            Debug.Log("Adding syncwatcher: " + watcher.name + " ID: " + watcher.WatcherIndex);
            // A new index is added. A repeated positive index replaces the old watcher, so adding
            // watcher 5 twice keeps the second one. A repeated index of 0 or less logs an error
            // and keeps the first watcher.
            if (!m_ProjectileSyncInPlay.ContainsKey(watcher.WatcherIndex))
            {
                m_ProjectileSyncInPlay.Add(watcher.WatcherIndex, watcher);
            }
            else if (watcher.WatcherIndex > 0)
            {
                m_ProjectileSyncInPlay[watcher.WatcherIndex] = watcher;
            }
            else
            {
                Debug.LogError("Trying to add projkectile watcher but already exist!");
            }
        }

        /// <summary>
        /// The player is in m_AlivePlayers before the team callbacks fire in AddTeam, and the
        /// players-updated callback runs last.
        /// </summary>
        private void AddPlayer(TABGPlayerClient newPlayer)
        {
            m_AlivePlayers.Add(newPlayer);
            AddTeam(newPlayer);
            if (m_OnPlayersUpdatedAction != null)
            {
                m_OnPlayersUpdatedAction();
            }
        }

        private void AddTeam(TABGPlayerClient client)
        {
            // Gets the team for the player's group from the standings, adds the player to it, then
            // fires the teams and team-board callbacks.
            m_TeamsAlive.AddTeam(client.GroupIndex).AddPlayerToTeam(client);
            if (m_OnTeamsUpdatedAction != null)
            {
                m_OnTeamsUpdatedAction();
            }
            if (m_OnTeamBoardChangedAction != null)
            {
                m_OnTeamBoardChangedAction();
            }
        }

        private void RemovePlayerFromTeam(TABGPlayerClient player)
        {
            // Does nothing once the game has ended. Otherwise a team emptied by this removal is
            // dropped, and the board callback fires even when no team matched.
            if (!GameEnded)
            {
                byte groupIndex = player.GroupIndex;
                TeamWrapper teamWithIndex = m_TeamsAlive.GetTeamWithIndex(groupIndex);
                if (teamWithIndex != null)
                {
                    teamWithIndex.RemovePlayerFromTeam(player);
                    if (teamWithIndex.PlayersInTeam.Count <= 0)
                    {
                        RemoveTeam(groupIndex);
                    }
                }
                if (m_OnTeamBoardChangedAction != null)
                {
                    m_OnTeamBoardChangedAction();
                }
            }
        }

        private void RemoveTeam(byte team)
        {
            m_TeamsAlive.RemoveTeam(team);
            if (m_OnTeamsUpdatedAction != null)
            {
                m_OnTeamsUpdatedAction();
            }
        }

        private void RemovePlayer(TABGPlayerClient player, bool destroyPlayer = false)
        {
            // Takes the player out of whichever list holds it and leaves team membership alone;
            // the players-updated callback fires even if neither list held the player.
            if (m_AlivePlayers.Contains(player))
            {
                m_AlivePlayers.Remove(player);
            }
            else if (m_DeadPlayers.Contains(player))
            {
                m_DeadPlayers.Remove(player);
            }
            // The player's object is destroyed only when asked for and when it exists.
            if (destroyPlayer && player.PlayerObject != null)
            {
                UnityEngine.Object.Destroy(player.PlayerObject);
            }
            if (m_OnPlayersUpdatedAction != null)
            {
                m_OnPlayersUpdatedAction();
            }
        }

        private void SpawnLocalPlayer(byte playerIndex, byte groupIndex, Vector3 pos, float rot, bool dev, int overrideColour = -1)
        {
            string playerTitleData = PlayFabManager.GetPlayerTitleData(PlayfabKeys.COLOUR_KEY);
            // The colour comes from the PlayFab title data, or 0 when it is empty; a non-numeric
            // value makes int.Parse throw. Any override other than -1 wins, so title data "3" with
            // override 7 gives 7.
            int num = ((!string.IsNullOrEmpty(playerTitleData)) ? int.Parse(playerTitleData) : 0);
            Debug.Log("Spawning LocalPlayer with groupIndex: " + groupIndex);
            if (overrideColour != -1)
            {
                num = overrideColour;
            }
            GameObject gameObject = UnityEngine.Object.Instantiate(m_PlayerObject, pos, Quaternion.Euler(0f, rot, 0f));
            gameObject.name = "(LOCAL)" + playerIndex + " : " + PhotonServerConnector.PlayerName;
            LocalPlayer = new TABGPlayerClient(PhotonServerConnector.PlayerName, playerIndex, groupIndex, dev, num);
            LocalPlayer.UpdateObject(gameObject);
            gameObject.FetchComponent<NetworkPlayer>().GetControl(this, control: true, LocalPlayer);
            PlayerMaterialSwapper component = gameObject.GetComponent<PlayerMaterialSwapper>();
            if (CurrentGameMode == GameMode.Deception)
            {
                component.SetMaterial(m_MaterialDatabase.GetDeceptionMaterial(num));
            }
            // The players-updated callback fires here and again after gear is attached. If the
            // gear handler is missing, the early return skips the second callback and the spawned
            // callback.
            AddPlayer(LocalPlayer);
            m_SpawnedPlayer = gameObject;
            CharacterGearHandler component2 = m_SpawnedPlayer.GetComponent<CharacterGearHandler>();
            if (component2 == null)
            {
                Debug.LogError("No GearHandler can be found on player: " + PhotonServerConnector.PlayerName, m_SpawnedPlayer);
                return;
            }
            // Gear data is a comma-separated list of integers, so "1,5,9" becomes [1,5,9]; an
            // empty or non-numeric part makes int.Parse throw.
            int[] array = Array.ConvertAll(PhotonServerConnector.PlayerGearData.Split(','), (string g) => int.Parse(g));
            LocalPlayer.AssignGearData(array);
            component2.RemoveAllGear();
            component2.AttachGear(array);
            if (m_OnPlayersUpdatedAction != null)
            {
                m_OnPlayersUpdatedAction();
            }
            m_OnPlayerSpawnedAction?.Invoke(LocalPlayer);
        }

        private void SpawnRemotePlayer(string playerName, byte playerIndex, byte groupIndex, int[] gearData, bool inCar, int weapon, int blessing)
        {
            // Creates only the client record, with no GameObject, and reads
            // LocalPlayer.GroupIndex, so the local player must be spawned first. The teammate
            // callback fires only for the local group.
            TABGPlayerClient tABGPlayerClient = new TABGPlayerClient(playerName, playerIndex, groupIndex, false, 0);
            AddPlayer(tABGPlayerClient);
            if (groupIndex == LocalPlayer.GroupIndex && m_OnTeamMatesUpdatedAction != null)
            {
                m_OnTeamMatesUpdatedAction();
            }
            tABGPlayerClient.AssignGearData(gearData);
            tABGPlayerClient.ChangeWeaponType(weapon);
        }

        private void AssignPlayersTeamIndex()
        {
            byte groupIndex = LocalPlayer.GroupIndex;
            // Sorts the local group's alive players by PlayerIndex and numbers them from 0.
            // Players 9, 2 and 5 get 2→0, 5→1 and 9→2. With more than four players, only the four
            // lowest indices are numbered.
            List<TABGPlayerClient> list = m_AlivePlayers.FindAll((TABGPlayerClient p) => p.GroupIndex == groupIndex);
            list = list.OrderBy((TABGPlayerClient g) => g.PlayerIndex).ToList();
            byte b = (byte)list.Count;
            if (list.Count > 4)
            {
                Debug.Log("More players in a single team than 4 Just doing the first 4 for now...");
                b = 4;
            }
            for (byte b2 = 0; b2 < b; b2++)
            {
                list[b2].SetPlayerTeamIndex(b2);
            }
        }

        private void OnRingDeath()
        {
            // Sends a sub-op 180 event carrying the local player index as a one-byte array.
            byte[] recievers = new byte[1] { LocalPlayer.PlayerIndex };
            Dictionary<byte, object> customEventContent = new Dictionary<byte, object>
        {
            { ParameterCode.Data, recievers },
            { ParameterCode.SubOpCode, (byte)180 }
        };
            SendMessageToServer(OperationCode.EVENT, customEventContent, true);
        }

        private void SyncRing(float timeTravelled)
        {
            // Needs a spawned ring, as does GiveRingNewState below.
            m_SpawnedRing.SyncTime(timeTravelled);
        }

        private void GiveRingNewState(byte newState, Vector3 pos, float size)
        {
            m_SpawnedRing.SyncRing(newState, pos, size);
        }

        public void HandleACMessage(EventData data)
        {
            Debug.Log("Handling AC message");
            byte[] data2;
            ulong shard;
            // The payload is an int32 length, then that many bytes, then a uint64. A short stream
            // makes ReadUInt64 throw EndOfStreamException.
            using (MemoryStream input = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader binaryReader = new BinaryReader(input))
                {
                    int count = binaryReader.ReadInt32();
                    data2 = binaryReader.ReadBytes(count);
                    shard = binaryReader.ReadUInt64();
                }
            }
            // The cache is invalidated with the shard first, the session is then set up with the
            // bytes, and the hash from the invalidation is sent back.
            ulong hash = AntiCheatClient.InvalidateCache(shard);
            AntiCheatClient.EstablishSession(data2);
            SendCacheState(hash);
        }

        public void HandleKickMessage(EventData data)
        {
            Debug.Log("Handling kick message");
            // Parameter 12 is read and discarded; parameter 9 must hold a boxed byte for the cast
            // to the kick reason to succeed.
            _ = (byte)data.Parameters[12];
            KickMessage kickMessage = (KickMessage)(byte)data.Parameters[9];
            // Set before the message is shown, so the disconnect that follows is not reported as a
            // menu error in LateUpdate.
            m_wasKicked = true;
            string message = "";
            // Codes without a case leave the message empty, and it is still queued.
            switch (kickMessage)
            {
                case KickMessage.Kick_Auth_Invalid:
                    message = ErrorMessages.KICK_INVALID_AUTH;
                    break;
                case KickMessage.Kick_Ban:
                    message = ErrorMessages.KICK_BAN;
                    break;
                case KickMessage.Kick_Cache_Invalid:
                    message = ErrorMessages.KICK_CACHE_INVALID;
                    break;
                case KickMessage.Kick_Cache_Timeout:
                    message = ErrorMessages.KICK_CACHE_TIMEOUT;
                    break;
                case KickMessage.Kick_Timeout1:
                    message = ErrorMessages.KICK_TIMEOUT_1;
                    break;
                case KickMessage.Kick_Timeout15:
                    message = ErrorMessages.KICK_TIMEOUT_15;
                    break;
                case KickMessage.Kick_Agent_Turned_Off:
                    message = ErrorMessages.KICK_AGENT_TURNED_OFF;
                    break;
                case KickMessage.Kick_FirstTimeUsingThisCheat:
                    message = ErrorMessages.KICK_FIRST_TIME_USING_CHEAT;
                    break;
                case KickMessage.Kick_FirstTimeUsingThisCheat_After:
                    message = ErrorMessages.KICK_FIRST_TIME_USING_CHEAT_After;
                    break;
            }
            Singleton<GlobalCanvasSingleton>.Instance.UIMessageBox.QueueMessage(message, null);
            Debug.Log("Received kickmessage: " + kickMessage);
        }
    }
}
