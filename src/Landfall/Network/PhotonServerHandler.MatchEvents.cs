/*
 * Turns server match events, received as Photon EventData, into client-side changes: deaths, team
 * eliminations, squad markers, pings, car seats, restarts, airplane drops, leaves, weapon pickups,
 * damage, healing, item drops and thrown chat messages. Most handlers take a byte array from the
 * data parameter and read fields in a fixed order with a BinaryReader. They then find the affected
 * TABGPlayerClient with FindAlivePlayer, falling back to LocalPlayer where the local player may be
 * missing from the alive list. The handlers share the partial class's alive and dead player lists,
 * weapon and car lists, team state and UI callbacks, so list moves made by one event are seen by
 * later events. No field carries a tag, so the read order in each handler must match the server's
 * write order byte for byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using System.Text;

namespace Landfall.Network
{
    public partial class PhotonServerHandler : MonoBehaviour
    {
        /// <summary>
        /// Key in EventData.Parameters that holds the byte payload for every handler here that
        /// reads one, except the ping handler.
        /// </summary>
        private const byte DataParameterCode       = 17;
        /// <summary>
        /// Ping events put their payload under this separate key, and HandlePingRecieved reads a
        /// four-byte integer from it.
        /// </summary>
        private const byte PingParameterCode       = 18;
        /// <summary>
        /// Optional key on damage events holding a user id string; HandlePlayerDamageEvent compares
        /// it to the client's UserId to detect damage this client dealt.
        /// </summary>
        private const byte AuthPlayerParameterCode = 15;

        /// <summary>
        /// The payload is a victim index byte, a killer index byte, a spectate byte, a name length
        /// byte followed by that many UTF-16 bytes, a 32-bit weapon index and a ring-death flag.
        /// The handler works in this order: it shows the local death message and schedules
        /// spectating, moves the victim from the alive list to the dead list, fires the kill feed
        /// and player-list callbacks, credits the kill, and in Brawl updates team scores.
        /// </summary>
        public void HandlePlayerDead(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    byte player      = reader.ReadByte();
                    byte killer      = reader.ReadByte();
                    byte spectate    = reader.ReadByte();

                    // The length is a byte count, not a character count, because Encoding.Unicode
                    // uses two bytes per basic character; a 10-character name arrives as 20 bytes.
                    byte      nameLength = reader.ReadByte();
                    byte[]    nameArray  = reader.ReadBytes(nameLength);
                    string    victimName = Encoding.Unicode.GetString(nameArray);

                    int      weaponIndex = reader.ReadInt32();
                    bool     ringDeath   = reader.ReadBoolean();
                    
                    

                    // Looked up before the list changes below, which move this victim into the
                    // dead list.
                    TABGPlayerClient aliveblock    = FindAlivePlayer(player);
                    TABGPlayerClient killerPlayer1 = FindPlayer(killer);

                    // Snapshot taken before m_SpectatingPlayer may be reassigned below; the
                    // kill-credit block uses it to choose whose kills to count.
                    bool wasSpec = IsSpectating;

                    // Local death: show who did it unless the ring did, then act on the spectate
                    // byte.
                    if (player == LocalPlayer.PlayerIndex)
                    {
                        if (ringDeath == false)
                        {
                            // Fallback text when the killer index matches no known player.
                            string killerName1 = "Player";

                            if (killerPlayer1 != null)
                            {
                                killerName1 = killerPlayer1.PlayerName;
                            }

                            if (killerPlayer1 != null)
                            {
                                // Killer and victim are both the local player. Every death message
                                // here passes -1 as the second argument, while kill messages
                                // further down pass the kill total.
                                if (killerPlayer1.PlayerIndex == LocalPlayer.PlayerIndex)
                                {
                                    m_OnKillAction($"<color=red> YOU COMMITTED SUICIDE </color>", -1);
                                }
                                else
                                {
                                    // A killer with the local player's group index is a teammate.
                                    if (killerPlayer1.GroupIndex == LocalPlayer.GroupIndex)
                                    {
                                        m_OnKillAction($"<color=red> YOU WERE TEAM KILLED BY </color>" + killerName1, -1);
                                    }
                                    else
                                    {
                                        m_OnKillAction("YOU WERE KILLED BY " + killerName1, -1);
                                    }
                                }
                            }
                            else
                            {
                                m_OnKillAction("YOU WERE KILLED BY " + killerName1, -1);
                            }
                        }
                        else
                        {
                            // A ring death skips the killer message and plays the lockout screen
                            // with zero delay.
                            Debug.Log("Got Ring Death from Server!");
                            InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.LockedOut, 0f);
                        }

                        // Spectate 255 gives no new target. Spectate 254 destroys the player
                        // object and enables the boss after six seconds. Any other value is a
                        // player index to follow after four seconds.
                        if (spectate != 255)
                        {
                            if (spectate == 254)
                            {
                                Action act = () =>
                                {
                                    GameObject.Destroy(LocalPlayer.PlayerObject);
                                    FindObjectOfType<BossParent>().EnableBoss();
                                };

                                StartCoroutine(WaitThen(6f, act));
                            }
                            else
                            {
                                // Set at once, before the delayed AssignNewSpectator call, so
                                // m_SpectatingPlayer already holds the target for the rest of this
                                // handler and for events that arrive during the wait.
                                m_SpectatingPlayer = FindAlivePlayer(spectate);

                                Action act = () => { AssignNewSpectator(spectate); };

                                StartCoroutine(WaitThen(4f, act));

                                Debug.LogError($"Local player died but is assigned a spectator: {spectate}");
                            }
                        }
                    }

                    // Kill and the list moves apply to any found victim, local or remote. The
                    // Contains checks keep a repeated death report from adding duplicates.
                    if (aliveblock != null)
                    {
                        aliveblock.Kill();

                        if (aliveblock.NetworkPlayerHandler != null)
                        {
                            aliveblock.NetworkPlayerHandler.Die();
                        }

                        if (m_AlivePlayers.Contains(aliveblock))
                        {
                            m_AlivePlayers.Remove(aliveblock);
                        }

                        if (!m_DeadPlayers.Contains(aliveblock))
                        {
                            m_DeadPlayers.Add(aliveblock);
                        }
                    }

                    // Both callbacks are optional. The kill feed receives the killer and victim
                    // records as found, and either may be null.
                    if (m_OnKillFeedAction != null)
                    {
                        m_OnKillFeedAction(killerPlayer1, aliveblock, weaponIndex);
                    }

                    if (m_OnPlayersUpdatedAction != null)
                    {
                        m_OnPlayersUpdatedAction();
                    }

                    // Killer 255 skips all kill credit. Otherwise the kill is counted for the
                    // local player, or for the spectated player when the local player was
                    // spectating as this event arrived.
                    if (killer != 255)
                    {
                        TABGPlayerClient killerIAM = LocalPlayer;
                        if (wasSpec)
                        {
                            killerIAM = m_SpectatingPlayer;
                        }

                        if (killer == killerIAM.PlayerIndex)
                        {
                            // Killing yourself earns no credit and no message.
                            if (player != LocalPlayer.PlayerIndex)
                            {
                                // With no alive record for the victim the group can't be checked,
                                // so the kill is counted as an enemy kill.
                                if (aliveblock == null)
                                {
                                    killerIAM.AddKill();
                                    m_OnKillAction("YOU KILLED " + victimName, killerIAM.NumberOfKills);
                                }
                                else
                                {
                                    if (aliveblock.GroupIndex != LocalPlayer.GroupIndex)
                                    {
                                        killerIAM.AddKill();
                                        m_OnKillAction("YOU KILLED " + victimName, killerIAM.NumberOfKills);
                                    }
                                    else
                                    {
                                        // A teamkill shows a message with the unchanged kill total
                                        // and does not call AddKill.
                                        m_OnKillAction("YOU TEAMKILLED " + victimName, killerIAM.NumberOfKills);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Kills by other players are added to the killer's record only when
                            // both killer and victim are known and in different groups; no message
                            // is shown.
                            if (killerPlayer1 != null)
                            {
                                if (aliveblock != null)
                                {
                                    if (aliveblock.GroupIndex != killerPlayer1.GroupIndex)
                                    {
                                        killerPlayer1.AddKill();
                                    }
                                }
                            }
                        }
                    }

                    // Brawl team scores: both branches give the victim's team a death, and the
                    // killer's team gets a kill only for a known killer from another group.
                    // Example: a group 2 player killed by group 5 gives group 2 one death and
                    // group 5 one kill, while a group 2 teamkill gives group 2 only the death.
                    if (CurrentGameMode == GameMode.Brawl && aliveblock != null)
                    {
                        if (killerPlayer1 == null || killerPlayer1.GroupIndex == aliveblock.GroupIndex)
                        {
                            m_TeamsAlive.GetTeamWithIndex(aliveblock.GroupIndex).AddDeath();
                        }
                        else
                        {
                            m_TeamsAlive.GetTeamWithIndex(aliveblock.GroupIndex).AddDeath();
                            m_TeamsAlive.GetTeamWithIndex(killerPlayer1.GroupIndex).AddKill();
                        }
                    }


                    // Raised for every death event in every game mode, as long as a listener is
                    // set.
                    if (m_OnTeamScoresChangedAction != null)
                    {
                        m_OnTeamScoresChangedAction();
                    }
                }
            }
        }
        
        /// <summary>
        /// The payload is the eliminated group byte, a placement rank byte and a count byte,
        /// followed by that many victim and killer index byte pairs. Kill credits from the pairs
        /// are applied first. Then each member FindGroup returns is killed and removed, and the
        /// team is removed. If the eliminated group is the local one, the game is marked ended and
        /// a placement is given.
        /// </summary>
        public void HandleTeamDead(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            byte group;
            byte rank;

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    group          = reader.ReadByte();
                    rank           = reader.ReadByte();
                    // Up to 255 pairs. Every pair is read even when it is skipped, which keeps the
                    // reader aligned on the next pair.
                    byte killsLeng = reader.ReadByte();
                    for (int c = 0; c < killsLeng; c++)
                    {
                        
                        byte victim = reader.ReadByte();
                        byte killer = reader.ReadByte();
                        
                        // Pairs are only acted on for other groups; when the local group is wiped
                        // out, this list gives no kill credit or message.
                        if (group != LocalPlayer.GroupIndex)
                        {
                            // Looked up while the team is still present, because the loop further
                            // down removes its members.
                            TABGPlayerClient deadPlayer = FindAlivePlayer(victim);

                            if (killer == LocalPlayer.PlayerIndex)
                            {
                                // Fallback name when the victim has no alive record.
                                string victimName = "SOMEONE";

                                if (deadPlayer != null)
                                {
                                    victimName = deadPlayer.PlayerName;
                                }

                                // Only kills by the local player are credited here; pairs naming
                                // other killers are ignored.
                                LocalPlayer.AddKill();
                                m_OnKillAction("YOU KILLED " + victimName, LocalPlayer.NumberOfKills);
                            }
                        }
                    }
                }
            }

            Debug.Log("Handling Team Dead! " + group + " Local PLayer Team Index: " + LocalPlayer.GroupIndex);
            List<TABGPlayerClient> deadTeam       = FindGroup(group, false);
            int                    deadTeamLength = deadTeam.Count;

            // GameEnded is set before the loop removes the members and the team.
            if (group == LocalPlayer.GroupIndex)
            {
                GameEnded = true;
            }

            for (int i = 0; i < deadTeamLength; i++)
            {
                NetworkPlayer p = deadTeam[i].NetworkPlayerHandler;

                if (p != null)
                {
                    p.Die();
                }

                // Each member's network handler gets Die first, then Kill and RemovePlayer with
                // false as the second argument.
                deadTeam[i].Kill();
                RemovePlayer(deadTeam[i], false);
            }

            RemoveTeam(group);

            if (group == LocalPlayer.GroupIndex)
            {
                // The death lockout screen, with a two-second delay, only plays when the local
                // team dies while the local player is spectating; the placement is given in both
                // cases.
                if (IsSpectating)
                {
                    InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.Death, 2f);
                }

                // The rank byte from the payload is passed on as the placement.
                GivePlacement(rank, 255);
            }
        }

        /// <summary>
        /// The payload is a sender index byte, an action byte and, for Add, a position and a normal
        /// of three floats each. Markers are applied only from living teammates other than the
        /// local player. The early returns leave the rest of the stream unread, and nothing else
        /// reads it.
        /// </summary>
        public void HandleMarkerRecieved(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    byte              player = reader.ReadByte();
                    TABGPlayerClient p      = FindAlivePlayer(player);

                    if (p == null)
                    {
                        return;
                    }

                    if (p.GroupIndex != LocalPlayer.GroupIndex)
                    {
                        return;
                    }

                    if (p == LocalPlayer)
                    {
                        return;
                    }
                    
                    // Action values other than Add and Remove are read and ignored.
                    MarkerActionType markerAction = (MarkerActionType) reader.ReadByte();
                    
                        if (markerAction == MarkerActionType.Add)
                        {
                            Vector3 pos = new Vector3();

                            pos.x = reader.ReadSingle();
                            pos.y = reader.ReadSingle();
                            pos.z = reader.ReadSingle();
                            

                            Vector3 normal = new Vector3();

                            normal.x = reader.ReadSingle();
                            normal.y = reader.ReadSingle();
                            normal.z = reader.ReadSingle();
                            
                            m_GameHandler.OnMarkerAdded(p,pos,normal);
                           
                        }
                        else if (markerAction == MarkerActionType.Remove)
                        {
                            // Removal passes only the sender's PlayerTeamIndex, and no position
                            // follows in the payload.
                            m_GameHandler.OnMarkerRemoved(p.PlayerTeamIndex);
                        }
                    
                    

                }
            }
        }

        /// <summary>
        /// Reads a 32-bit integer from the start of the ping parameter and passes it to
        /// PingHandler. BitConverter reads in the machine's byte order, while BinaryReader in the
        /// other handlers always reads little-endian; the two agree on little-endian hardware.
        /// </summary>
        public void HandlePingRecieved(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[PingParameterCode];
            int    value     = BitConverter.ToInt32(dataBytes, 0);

            PingHandler.PingMessageRecieved(value);
        }

        /// <summary>
        /// The payload is a player index byte, car and seat indices as 32-bit ints, a seat action
        /// byte and, for GetIn, a seat position and a packed rotation. The car and the seat must
        /// both be found, or the handler returns. A missing car visual or player object is
        /// respawned first. Then the player's driving state is updated and the network player is
        /// seated or unseated.
        /// </summary>
        public void HandleSeatAccept(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            int carIndex;
            byte player;
            int seat;
            SeatAction action = new SeatAction();


            // Both keep their default values for any action other than GetIn, and are still passed
            // to Sit and RespawnPlayer.
            Vector3 seatPosition = default(Vector3);
            Quaternion localPlayerSeatRotation = default(Quaternion);

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player   = reader.ReadByte();
                    carIndex = reader.ReadInt32();
                    seat     = reader.ReadInt32();
                    action   = (SeatAction) reader.ReadByte();

                    if (action == SeatAction.GetIn)
                    {
                        seatPosition.x = reader.ReadSingle();
                        seatPosition.y = reader.ReadSingle();
                        seatPosition.z = reader.ReadSingle();

                        // The first byte selects the rotation encoding. Values of 4 and above go
                        // to ConstructQuaternion alone, and values 0 to 3 are followed by six more
                        // bytes passed along with it.
                        byte gt_256Rot = reader.ReadByte();

                        if (gt_256Rot >= 4)
                        {
                            localPlayerSeatRotation = NetworkOptimizationHelper.ConstructQuaternion(gt_256Rot);
                        }
                        else
                        {
                            localPlayerSeatRotation = NetworkOptimizationHelper.ConstructQuaternion(gt_256Rot, reader.ReadBytes(6));
                        }
                    }
                }
            }

            TABGPlayerClient p = FindAlivePlayer(player);

            TABGCarClient car = m_Cars.Find(c => c.CarIndex == carIndex);

            if (car == null)
            {
                Debug.LogError("Cannot find car with index: " + carIndex);
                return;
            }

            // The car is respawned rather than the handler returning, because the seat and driving
            // calls below use car.CarReference.
            if (car.CarReference == null)
            {
                Debug.LogError("Seat Accept but Car Is Null, Respawning Car...");
                RespawnVisualCar(car);
            }

            TABGClientSeat _seat = car.FindSeat(seat);

            // A missing player is logged but does not stop the handler; the seat must still exist,
            // and the seating step is skipped for a null player.
            if (p == null)
            {
                Debug.LogError("Cannot find Player: " + player);
            }

            if (_seat == null)
            {
                Debug.LogError("Cannot find Seat with index: " + seat);
                return;
            }

            if (p != null)
            {
                if (p.PlayerObject == null)
                {
                    Debug.LogError("Seat Command, PLayer is null, respawning player: ");
                    // Respawned at the seat position with its current health and index, so there
                    // is an object to seat. For any action other than GetIn that position is the
                    // zero vector.
                    RespawnPlayer(p, p.Health, seatPosition, p.PlayerIndex, 0);
                }

                if (action == SeatAction.GetIn)
                {
                    // Only a local player in the driver seat gets local drive control; everyone
                    // else just updates driving state.
                    if (p == LocalPlayer && _seat.DriverSeat)
                    {
                        car.CarReference.LocalDrive();
                    }

                    p.UpdateDrivingState(_seat.DriverSeat, car);
                }
                else if (action == SeatAction.GetOut)
                {
                    p.UpdateDrivingState(false, null);

                    if (p == LocalPlayer)
                    {
                        // After the local player gets out, this handler becomes the car's
                        // temporary owner for five seconds.
                        car.CarReference.AssignLocalTemporaryOwner(this, 5f);
                    }
                }

                NetworkPlayer handler = p.NetworkPlayerHandler;

                if (handler != null)
                {
                    handler.Sit(_seat.SeatReference, action, seatPosition, localPlayerSeatRotation);
                }
                else
                {
                    Debug.LogError("Cant find NetworkPlayer that wants to sit!!!");
                }
            }
        }

        /// <summary>
        /// Disconnects, passing false; no payload is read for this event.
        /// </summary>
        public void HandleServerShutDown()
        {
            Disconnect(false);
        }

        /// <summary>
        /// Acts only when a planted bomb exists. It spawns the explosion at the bomb's position if
        /// the cause is BombExploded, then destroys the bomb object whatever the cause.
        /// </summary>
        public void RoundOver(RoundOverCause roundOverCause)
        {
            if (m_PlantedBomb != null)
            {
                if (roundOverCause == RoundOverCause.BombExploded)
                {
                    Instantiate(m_BombExplosion, m_PlantedBomb.transform.position, Quaternion.identity);
                }

                Destroy(m_PlantedBomb);
            }
        }

        /// <summary>
        /// Removes the ring, moves every dead player back into the alive list, and respawns each
        /// alive player with 100 health at one fixed position. It then resets each player's kills
        /// and restarts the game handler.
        /// </summary>
        public void HandleServerRestart(EventData data)
        {
            TheRing ring = UnityEngine.Object.FindObjectOfType<TheRing>();
            if (ring != null)
            {
                UnityEngine.Object.Destroy(ring.gameObject);
            }

            Debug.Log("SERVER RESTART!");

            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            // Going backwards lets RemoveAt shrink the dead list without skipping entries, so
            // players are re-added in reverse order of death.
            for (int i = m_DeadPlayers.Count - 1; i >= 0; i--)
            {
                m_AlivePlayers.Add(m_DeadPlayers[i]);
                m_DeadPlayers.RemoveAt(i);
            }

            foreach (TABGPlayerClient p in m_AlivePlayers)
            {
                // The local player's object is destroyed first and then respawned with
                // RespawnLocalPlayer; remote players go through RespawnPlayer with the same health
                // and position.
                if (p == LocalPlayer)
                {
                    if (LocalPlayer.PlayerObject != null)
                    {
                        UnityEngine.Object.Destroy(LocalPlayer.PlayerObject);
                    }

                    RespawnLocalPlayer(100, new Vector3(212f, 150, -45f), LocalPlayer.PlayerIndex, 0);
                }
                else
                {
                    RespawnPlayer(p, 100, new Vector3(212f, 150f, -45f), p.PlayerIndex, 0);
                }

                p.ResetKills();
            }

            m_GameHandler.Restart();
        }

        /// <summary>
        /// Destroys every tracked pickup first. Then it reads a 32-bit count followed by that many
        /// records, each a weapon index, a loot index and three position floats, and logs each
        /// record's loot index and position.
        /// </summary>
        public void HandleAllWeapons(EventData data)
        {
            ClearWeapons();
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    int numberOfWeapons = reader.ReadInt32();

                    for (int i = 0; i < numberOfWeapons; i++)
                    {
                        int   wid = reader.ReadInt32();
                        int   lid = reader.ReadInt32();
                        Vector3 pos = new Vector3();
                        pos.x = reader.ReadSingle();
                        pos.y = reader.ReadSingle();
                        pos.z = reader.ReadSingle();
                        Debug.Log(i + " Loot: " + lid + " : " + pos);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the spectator screen once; the field check keeps a second call from making a
        /// duplicate.
        /// </summary>
        void EnableSpectatorScreen()
        {
            if (m_SpawnedSpectatorScreen)
            {
                return;
            }
            m_SpawnedSpectatorScreen = GameObject.Instantiate(m_SpectatorScreen, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Destroys the spawned screen if there is one. The field is not cleared, but Unity's null
        /// test on it turns false once the object is destroyed at the end of the frame, after which
        /// EnableSpectatorScreen can create a new one.
        /// </summary>
        void DisableSpectatorScreen()
        {
            if (m_SpawnedSpectatorScreen)
            {
             GameObject.Destroy(m_SpawnedSpectatorScreen);   
            }
        }

        /// <summary>
        /// Destroys the pickup object of each tracked gun. Then it gives m_Weapons a new empty list
        /// rather than clearing the old one in place, so any other reference to the old list keeps
        /// its entries.
        /// </summary>
        void ClearWeapons()
        {
            foreach (NetworkGun gun in m_Weapons)
            {
                if (gun.PickUpGun != null)
                {
                    GameObject.Destroy(gun.PickUpGun.gameObject);
                }
            }

            m_Weapons = new List<NetworkGun>();
        }

        /// <summary>
        /// Drops every alive player who has not dropped yet, at one shared position read from the
        /// payload. The local player leaves the plane, opens its network handler, enables skydiving
        /// and activates weapons. Remote players are respawned at the position with 100 health and
        /// skydiving enabled. HasDropped skips anyone already dropped by HandlePlayerAirplaneDrop.
        /// </summary>
        public void HandleAllPlayersAirplaneDrop(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];
            Vector3 position = new Vector3();

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    position.x = reader.ReadSingle();
                    position.y = reader.ReadSingle();
                    position.z = reader.ReadSingle();
                }
            }

            foreach (TABGPlayerClient p in m_AlivePlayers)
            {
                if (p != null)
                {
                    if (p.HasDropped == false)
                    {
                        p.Dropped();

                        if (p == LocalPlayer)
                        {
                            m_SpawnedPlane.ClientDropped();
                            LocalPlayer.NetworkPlayerHandler.OpenNetwork();

                            LocalPlayer.PlayerObject.GetComponent<Skydiving>().enabled = true;
                            ActivateAllWeapons();
                        }
                        else
                        {
                            p.UpdatePosition(position);
                            RespawnPlayer(p, 100, position, p.PlayerIndex, 0);
                            p.PlayerObject.GetComponent<Skydiving>().enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The payload is a player index, a position and a launch velocity. Each player drops once:
        /// a null or already-dropped player ends the handler. A remote player only gets a visible
        /// body when the drop point is within 300 units of the local player's hip; farther drops
        /// still mark the player dropped and update the plane.
        /// </summary>
        public void HandlePlayerAirplaneDrop(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            byte player;
            Vector3 position = new Vector3();
            Vector3 velocity = new Vector3();


            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player = reader.ReadByte();

                    position.x = reader.ReadSingle();
                    position.y = reader.ReadSingle();
                    position.z = reader.ReadSingle();

                    velocity.x = reader.ReadSingle();
                    velocity.y = reader.ReadSingle();
                    velocity.z = reader.ReadSingle();
                }
            }

            TABGPlayerClient p = FindAlivePlayer(player);

            // Falls back to LocalPlayer when the index is the local one but no alive record is
            // found.
            if (p == null)
            {
                if (player == LocalPlayer.PlayerIndex)
                {
                    p = LocalPlayer;
                }
            }

            if (p == null || p.HasDropped)
            {
                return;
            }

            p.Dropped();
            if (p == LocalPlayer)
            {
                m_SpawnedPlane.ClientDropped();
                LocalPlayer.NetworkPlayerHandler.OpenNetwork();

                LocalPlayer.PlayerObject.GetComponent<Skydiving>().enabled = true;
                ActivateAllWeapons();
            }
            else
            {
                bool friendly = p.GroupIndex == LocalPlayer.GroupIndex;
                // The plane is told whether the player who dropped shares the local group.
                m_SpawnedPlane.RemoteClientDropped(friendly);

                // Example: a drop 250 units away respawns the remote player and launches them with
                // the sent velocity, while one 400 units away only marks them dropped.
                if (Vector3.Distance(position, LocalPlayer.PlayerHip.position) < 300)
                {
                    RespawnPlayer(p, 100, position, player, 0);
                    Skydiving skydiving = p.PlayerObject.GetComponent<Skydiving>();
                    skydiving.enabled = true;
                    skydiving.Launch(velocity);
                }
            }
        }

        public void HandleGameStateChange(EventData data)
        {
            // Reads parameters
            
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];
            // The raw payload is passed on whole; the game handler decodes it.
            m_GameHandler.GameStateChanged(dataBytes);
        }

        /// <summary>
        /// The payload is a player index byte and a reset flag. An event that names the local
        /// player is logged and ignored. A leaving player with an alive record is killed and
        /// removed with that flag; otherwise the dead list is searched and a match is removed the
        /// same way. A player found either way is then removed from their team.
        /// </summary>
        public void HandlePlayerLeave(EventData data)
        {
            // Reads parameters
            byte[] dataBytes     = (byte[]) data.Parameters[DataParameterCode];
            
            byte   playerIndex;
            bool   shouldReset;
            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                     playerIndex = reader.ReadByte();
                     shouldReset = reader.ReadBoolean();
                }
            }

            if (playerIndex == LocalPlayer.PlayerIndex)
            {
                Debug.LogError("Handling Leave For MYSELF??! No");
                return;
            }

            TABGPlayerClient aliveblock = FindAlivePlayer(playerIndex);
            if (aliveblock != null)
            {
                aliveblock.Kill();

                if (aliveblock.NetworkPlayerHandler != null)
                {
                    aliveblock.NetworkPlayerHandler.Die();
                }

                RemovePlayer(aliveblock, shouldReset);
            }
            else
            {
                aliveblock = m_DeadPlayers.Find(p => p.PlayerIndex == playerIndex);
                if (aliveblock != null)
                {
                    RemovePlayer(aliveblock, shouldReset);
                }
            }

            if (aliveblock != null)
            {
                RemovePlayerFromTeam(aliveblock);
            }
        }

        /// <summary>
        /// The payload is a player index byte, then weapon index, loot index and quantity as 32-bit
        /// ints, then a weapon slot byte. The pickup object comes from the tracked gun if there is
        /// one, or else from a new instance of the loot prefab. It is handed to the player's
        /// handler with the sent quantity, or destroyed when there is no player object to receive
        /// it.
        /// </summary>
        public void HandleWeaponPickUp(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            byte player;
            int  weaponIndex;
            int  lootIndex;
            int  quantity;
            byte weaponLoc;
            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player      = reader.ReadByte();
                    weaponIndex = reader.ReadInt32();
                    lootIndex   = reader.ReadInt32();
                    quantity    = reader.ReadInt32();
                    weaponLoc   = reader.ReadByte();
                }
            }

            TABGPlayerClient p = FindAlivePlayer(player);

            NetworkGun weapon = FindWeapon(weaponIndex);

            Pickup pickup = null;
            // Unknown weapon index: a temporary pickup is built from the loot database entry, and
            // the index is removed from m_weaponsToSpawn.
            if (weapon == null)
            {
                Debug.Log("Cant Fin Gun With INdex: " + weaponIndex + " Temp Spawning...");
                pickup = Instantiate(m_LootDatabase.GetDataEntry(lootIndex).prefab).GetComponent<Pickup>();
                m_weaponsToSpawn.Remove(weaponIndex);
            }
            else
            {
                pickup = weapon.PickUpGun;
                // Removed from tracking before the player check, so a gun that was tracked is no
                // longer tracked, whichever branch runs below.
                m_Weapons.Remove(weapon);
            }

            // The local player is used even when it has no alive record.
            if (player == LocalPlayer.PlayerIndex)
            {
                p = LocalPlayer;
            }

            if (p != null && p.PlayerObject != null)
            {
                pickup.m_quanitity = quantity;
                p.NetworkPlayerHandler.PickupWeapon(pickup, weaponLoc);
            }
            else
            {
                // No player object to receive it, so the pickup object is destroyed.
                UnityEngine.Object.Destroy(pickup.gameObject);

                if (m_Weapons.Contains(weapon))
                {
                    m_Weapons.Remove(weapon);
                }

                Debug.Log("PLayer is null");
            }
        }

        /// <summary>
        /// The payload is an attacker player index byte, a car index int and a damage float. An
        /// unknown car index is logged and ignored; otherwise the damage and attacker are passed to
        /// the car.
        /// </summary>
        public void HandleCarDamageEvent(EventData data)
        {
            // Reads parameters
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            int   carIndex;
            byte  player;
            float damage;
            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player   = reader.ReadByte();
                    carIndex = reader.ReadInt32();
                    damage   = reader.ReadSingle();
                }
            }


            TABGCarClient car = m_Cars.Find(c => c.CarIndex == carIndex);

            if (car == null)
            {
                UnityEngine.Debug.LogError("Cannot find car with index: " + carIndex);
                return;
            }

            car.TakeDamage(player, damage);
        }

        /// <summary>
        /// Ignored until m_Inited is set. The payload is the victim and attacker index bytes, a new
        /// health float, a flag byte and a damage position, plus a force direction and force
        /// magnitude and dismember bytes when the force flag is set. Health is applied for any
        /// found player. Hit effects and down messages are skipped when the optional auth parameter
        /// matches this client's UserId.
        /// </summary>
        public void HandlePlayerDamageEvent(EventData data)
        {
            if (m_Inited == false)
            {
                return;
            }

            string authPlayerName = string.Empty;
            if (data.Parameters.ContainsKey(AuthPlayerParameterCode))
            {
                authPlayerName = (string) data.Parameters[AuthPlayerParameterCode];
            }

            bool isMyDamage = false;
            // Without the auth parameter, the damage counts as someone else's and the effects
            // below run.
            if (!string.IsNullOrEmpty(authPlayerName))
            {
                if (authPlayerName == m_Client.UserId)
                {
                    isMyDamage = true;
                }
            }


            // Reads parameters
            byte[] dataBytes     = (byte[]) data.Parameters[DataParameterCode];
            byte   player;        
            // forceMagnitude and limbDismember keep their 255 defaults when the force block is
            // absent.
            byte   damagedBy = 255;
            float  newHealth;
            Vector3 damagePosition = Vector3.zero;
            
            Vector3 forceDirection = Vector3.zero;
            byte bitmask;
            byte forceMagnitude = 255;
            byte limbDismember = 255;
            bool hasForce;
            
            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player   = reader.ReadByte();
                    damagedBy   = reader.ReadByte();
                    newHealth   = reader.ReadSingle();
                    
                    // IsBitSet positions 0, 1 and 2 set the fatal, force and headshot flags below;
                    // only the force flag changes how many bytes follow.
                    bitmask = reader.ReadByte();
                    
                    damagePosition.x = reader.ReadSingle();
                    damagePosition.y = reader.ReadSingle();
                    damagePosition.z = reader.ReadSingle();

                    hasForce = bitmask.IsBitSet(1);
                    
                    if (hasForce)
                    {
                        forceDirection.x = reader.ReadSingle();
                        forceDirection.y = reader.ReadSingle();
                        forceDirection.z = reader.ReadSingle();

                        forceMagnitude = reader.ReadByte();
                        limbDismember = reader.ReadByte();
                    }
                }
            }

            bool fatalShot = bitmask.IsBitSet(0);
            bool headshot = bitmask.IsBitSet(2);
            
            TABGPlayerClient p = FindAlivePlayer(player);
            
            if (p == null)
            {
              if (player == LocalPlayer.PlayerIndex)
              {
                p = LocalPlayer;
              }
              else
              {
                return;
              }
            }

            
            NetworkPlayer handler = p.NetworkPlayerHandler;

            p.UpdateHealth(newHealth);

            // Damage this client dealt stops here, after health is updated, skipping hit effects,
            // force and down messages.
            if (isMyDamage)
            {
                return;
            }

            // Read after UpdateHealth but before WasDamaged and Addforce. A down message below
            // needs IsDowned to be false here and true after those calls.
            bool wasDown = p.IsDowned;

            if (handler != null)
            {
                handler.WasDamaged(damagePosition);
                
                if (hasForce)
                {
                    handler.Addforce(forceMagnitude, forceDirection, limbDismember);
                }
            }

            // Example: a remote player at 0 health who was not downed before the hit and is downed
            // after it shows YOU DOWNED with their name, if the local player dealt the damage.
            if (newHealth <= 0)
            {
                if (wasDown)
                {
                    return;
                }

                if (p.IsDowned)
                {
                    if (player == LocalPlayer.PlayerIndex)
                    {
                        // Local player downed: the message names the attacker, or reports a
                        // self-down. Nothing is shown if the attacker has no alive record.
                        TABGPlayerClient downedByPlayer = FindAlivePlayer(damagedBy);
                        if (downedByPlayer != null)
                        {
                            if (downedByPlayer.PlayerIndex == player)
                            {
                                m_OnKillAction($"YOU DOWNED YOURSELF!", -1);
                            }
                            else
                            {
                                m_OnKillAction($"YOU WERE DOWNED BY {downedByPlayer.PlayerName}", -1);
                            }
                        }
                    }
                    else if (damagedBy == LocalPlayer.PlayerIndex)
                    {
                        m_OnKillAction($"YOU DOWNED {p.PlayerName}", -1);
                    }
                }
            }
        }

        /// <summary>
        /// The payload is a player index byte and a new health float. Unknown non-local players and
        /// dead players are ignored; otherwise the health is set and the network handler is told.
        /// HandlePlayerHealed reads the same layout and differs only in calling WasHealed instead
        /// of HealthChanged.
        /// </summary>
        public void HandlePlayerHealthChange(EventData data)
        {
            // Get Bytes.
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            byte  player;
            float health;
            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player = reader.ReadByte();
                    health = reader.ReadSingle();
                }
            }

            TABGPlayerClient p = FindAlivePlayer(player);

            if (p == null)
            {
                if (player == LocalPlayer.PlayerIndex)
                {
                    p = LocalPlayer;
                }
                else
                {
                    return;
                }
            }

            // A dead player's health is left unchanged.
            if (p.IsDead)
            {
                return;
            }

            p.UpdateHealth(health);

            NetworkPlayer handler = p.NetworkPlayerHandler;

            if (handler != null)
            {
                handler.HealthChanged();
            }
        }

        /// <summary>
        /// Same layout, lookup and dead-player check as HandlePlayerHealthChange, ending in
        /// WasHealed on the network handler.
        /// </summary>
        public void HandlePlayerHealed(EventData data)
        {
            // Get Bytes.
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            byte  player;
            float health;
            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player = reader.ReadByte();
                    health = reader.ReadSingle();
                }
            }

            TABGPlayerClient p = FindAlivePlayer(player);

            if (p == null)
            {
                if (player == LocalPlayer.PlayerIndex)
                {
                    p = LocalPlayer;
                }
                else
                {
                    return;
                }
            }

            if (p.IsDead)
            {
                return;
            }

            p.UpdateHealth(health);

            NetworkPlayer handler = p.NetworkPlayerHandler;

            if (handler != null)
            {
                handler.WasHealed();
            }
        }

        /// <summary>
        /// The payload is weapon index, loot index and quantity as 32-bit ints, then the origin as
        /// three floats; the weapon index comes before the loot index, the reverse of
        /// HandleWeaponPickUp. When a local Player exists and SpawnItem returns an object, the item
        /// gets a TrejectoryCalculator with zero forward and up force and the local player's
        /// throwing mask.
        /// </summary>
        public void HandleItemDrop(EventData data)
        {
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            int lootIndex;
            int weaponIndex;
            int quantity;

            Vector3 origin;

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    weaponIndex = reader.ReadInt32();
                    lootIndex   = reader.ReadInt32();
                    quantity    = reader.ReadInt32();

                    origin.x = reader.ReadSingle();
                    origin.y = reader.ReadSingle();
                    origin.z = reader.ReadSingle();
                }
            }

            GameObject item = SpawnItem(lootIndex, weaponIndex, quantity, origin);

            if (Player.localPlayer != null && item != null)
            {
                TrejectoryCalculator calculator = item.AddComponent<TrejectoryCalculator>();
                calculator.forwardForce = 0;
                calculator.upForce      = 0;
                calculator.mask         = Player.localPlayer.m_interactionHandler.m_throwingMask;
            }
        }

        /// <summary>
        /// The payload is a thrower index byte, a position of three floats, a two-float force, then
        /// a byte count and that many UTF-16 bytes of text. A thrower with no alive record is
        /// logged and the message dropped; otherwise the thrower's network handler throws the text
        /// from the position with the force.
        /// </summary>
        public void HandleChatMessageThrow(EventData data)
        {
            // Get Bytes.
            byte[] dataBytes = (byte[]) data.Parameters[DataParameterCode];

            byte    player;
            Vector3 position;
            Vector2 force;
            byte    length;
            string  value;

            using (MemoryStream memoryStream = new MemoryStream(dataBytes))
            {
                using (BinaryReader reader = new BinaryReader(memoryStream))
                {
                    player   = reader.ReadByte();
                    position = new Vector3();

                    position.x = reader.ReadSingle();
                    position.y = reader.ReadSingle();
                    position.z = reader.ReadSingle();

                    force = new Vector2();

                    force.x = reader.ReadSingle();
                    force.y = reader.ReadSingle();

                    // The length counts bytes, so a message is at most 255 bytes, about 127
                    // two-byte characters.
                    length = reader.ReadByte();

                    byte[] messageValue = reader.ReadBytes(length);

                    value = Encoding.Unicode.GetString(messageValue);
                }
            }

            TABGPlayerClient p = FindAlivePlayer(player);
            if (p == null)
            {
                Debug.LogError("Cant find thrower: " + player);
                return;
            }

            if (p.NetworkPlayerHandler != null)
            {
                p.NetworkPlayerHandler.ThrowChatMessage(position, force, value);
            }
        }
    }
}
