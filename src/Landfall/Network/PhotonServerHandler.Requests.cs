/*
 * Client-side request builders and spectator logic for a Photon networked match. Most public
 * methods pack a small binary payload with a BinaryWriter over a fixed-size byte array. Each
 * payload goes into a two-entry parameter dictionary, where SubOpCode selects the server handler
 * and Data carries the bytes. Every request then goes through SendMessageToServer as an RPCCall
 * operation. The spectator methods share the m_SpectatingPlayer field: SearchForNewSpectator picks
 * a target and asks the server, and AssignNewSpectator later applies the chosen target locally and
 * notifies m_OnSpectatorChangedAction listeners.
 */
using PlayFab;
using PlayFab.ClientModels;
using Shapes;
using Sirenix.OdinInspector;
using Steamworks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TABGPhoton.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Landfall.Network
{
    public partial class PhotonServerHandler : MonoBehaviour
    {
        private void HandleLocalPlayerInsideCarMidGame(int carID, int seatID)
        {
            // Handles the local player being placed in a car seat while a match is running: it
            // finds the car and seat, switches to local driving for a driver seat, and seats the
            // network player at the car's rig pose.
            Debug.Log("Handling localplayer inside car in midgame: " + carID + " : " + seatID);
            TABGPlayerClient clientInside = LocalPlayer;

            // Cars are matched by CarIndex, not by list position, so a missing index yields null
            // rather than an out-of-range error.
            TABGCarClient car = m_Cars.Find((TABGCarClient c) => c.CarIndex == carID);
            if (car == null)
            {
                Debug.LogError("Cannot find car with index: " + carID);
                return;
            }
            // The car's data entry can exist without its visual object; later steps dereference
            // CarReference (LocalDrive, mainRig), so the visual car is rebuilt first.
            if (car.CarReference == null)
            {
                Debug.LogError("Seat Accept but Car Is Null, Respawning Car...");
                RespawnVisualCar(car);
            }
            TABGClientSeat seat = car.FindSeat(seatID);

            // A missing local player is only logged here; execution continues to the seat check,
            // and the seating block below is skipped by its own null check.
            if (clientInside == null)
            {
                Debug.LogError("Cannot find local Player: ");
            }
            if (seat == null)
            {
                Debug.LogError("Cannot find Seat with index: " + seatID);
                return;
            }

            if (clientInside != null)
            {
                // LocalDrive runs only for the driver seat; passengers update their driving state
                // and sit, but do not take control of the car.
                if (clientInside == LocalPlayer && seat.DriverSeat)
                {
                    car.CarReference.LocalDrive();
                }
                clientInside.UpdateDrivingState(seat.DriverSeat, car);

                NetworkPlayer networkPlayer = clientInside.NetworkPlayerHandler;

                if (networkPlayer != null)
                {
                    // The sit position and rotation come from the car's main rig, so the player is
                    // placed relative to the car's current pose.
                    networkPlayer.Sit(seat.SeatReference, SeatAction.GetIn, car.CarReference.mainRig.position, car.CarReference.mainRig.rotation);
                }
                else
                {
                    Debug.LogError("Cant find NetworkPlayer that wants to sit!!!");
                }
            }
        }

        public void UpdateTimeOfDay(float time)
        {
            // When the scene has no DayAndNightCycle, FindObjectOfType returns null and the sync
            // call is skipped.
            FindObjectOfType<DayAndNightCycle>()?.SyncTimeOfDay(time);
        }

        #region Getting Events
        private void SendMessageToServer(TABGPhoton.Common.OperationCode operationCode, Dictionary<byte, object> parameters, bool reliable)
        {
            // Single exit point for all requests in this file: the operation code is cast to its
            // byte value, and reliable chooses between a resent and a fire-and-forget delivery.
            m_Client.loadBalancingPeer.OpCustom((byte)operationCode, parameters, reliable);
        }
        public void SendNetworkPlayerTransmitterPackage(byte transmitterID, byte[] package)
        {
            // Payload is one byte of transmitter ID followed by the raw package; for example, a
            // 10-byte package gives an 11-byte buffer. An empty package sends just the ID byte.
            byte[] bytes = new byte[1 + package.Length];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(transmitterID);
                    if (package.Length > 0)
                    {
                        binaryWriter.Write(package);

                    }
                }
            }


            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, TABGPhoton.Common.SubOpCode.TransmitterPackage },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        public void SendCatchPhrase(int currentVoince, int w1, int w2, int w3, float pitch)
        {
            // Layout is voice (int), pitch (float), then three word ints: 4 + 4 + 3 × 4 = 20
            // bytes. The pitch sits second, ahead of the words, so a reader must follow this
            // order.
            byte[] bytes = new byte[20];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(currentVoince);
                    binaryWriter.Write(pitch);
                    binaryWriter.Write(w1);
                    binaryWriter.Write(w2);
                    binaryWriter.Write(w3);
                }
            }

            Debug.Log("Sending CatchPhrase: " + w1 + ": " + w2 + " : " + w3);
            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.SendCatchPhrase },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        void RandomizeBossResult()
        {
            // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and
            // gives an even chance of a win or a loss, always with difficulty 0.
            bool b = UnityEngine.Random.Range(0, 2) == 1;



            SendBossResultToServer(b, 0);
        }
        public void SendBossResultToServer(bool win, byte diff)
        {
            // Two bytes: the win flag written as a one-byte bool, then the difficulty byte.
            byte[] bytes = new byte[2];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(win);
                    binaryWriter.Write(diff);
                }
            }


            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.SendBossResult },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        void SearchForNewSpectator(bool Additive, bool findAll = false)
        {
            // Chooses who to spectate next. With no current target it takes the first living
            // player, preferring the group. Otherwise it steps forward or backward through the
            // candidate list, wrapping at both ends.
            TABGPlayerClient playerToSpectate = null;

            List<TABGPlayerClient> group = null;
            // findAll uses the whole alive list; otherwise candidates are limited to alive players
            // in the local player's group.
            if (findAll)
            {
                group = m_AlivePlayers;
            }
            else
            {
                group = m_AlivePlayers.FindAll((p) => p.GroupIndex == LocalPlayer.GroupIndex);
            }
            if (m_SpectatingPlayer == null)
            {
                // First-time pick: the first non-dead group member; if the group has none, any
                // non-dead alive player; if still none, nothing is requested.
                playerToSpectate = group.Find(new Predicate<TABGPlayerClient>((p) => !p.IsDead));

                if (playerToSpectate == null)
                {
                    playerToSpectate = m_AlivePlayers.Find(new Predicate<TABGPlayerClient>((p) => !p.IsDead));
                }
                if (playerToSpectate == null)
                    return;
                // Only a request is sent here; the local spectator state changes later, when
                // AssignNewSpectator runs.
                RequestNewSpectator(playerToSpectate);


                Debug.Log("Has No Spectator: Found One, PLayer: " + playerToSpectate.PlayerIndex + " : " + playerToSpectate.PlayerName);
                return;
            }
            // If the group filter leaves nobody, cycling falls back to all alive players; an empty
            // alive list ends the search.
            if (group.Count == 0)
                group = m_AlivePlayers;
            if (group.Count == 0)
                return;
            int teamMateCounter = 0;
            // Finds the position of the current target. If the target is not in the list, the loop
            // runs out and the counter ends at group.Count.
            foreach (TABGPlayerClient p in group)
            {
                if (p.PlayerIndex == m_SpectatingPlayer.PlayerIndex)
                    break;
                teamMateCounter++;
            }
            // Worked example with 3 candidates: at position 1 going forward gives 2; at 2 forward
            // gives 3, which wraps to 0; at 0 backward gives -1, which wraps to the last index, 2.
            // A target not in the list (counter 3) goes to 0 forward or to 2 backward.
            teamMateCounter += Additive ? 1 : -1;
            if (teamMateCounter >= group.Count)
                teamMateCounter = 0;

            if (teamMateCounter < 0)
                teamMateCounter = (byte)group.Count - 1;

            playerToSpectate = group[teamMateCounter];
            RequestNewSpectator(playerToSpectate);
        }
        public List<TABGPlayerClient> GetDeadTeamMates()
        {
            // Dead players are matched by the local player's GroupIndex, so the list keeps the
            // order of m_DeadPlayers.
            return m_DeadPlayers.FindAll((p) => p.GroupIndex == LocalPlayer.GroupIndex);
        }

        public bool HasDeadTeamMates()
        {
            return GetDeadTeamMates().Count > 0;
        }

        private bool CheckIfHasSoul(int cost = 1)
        {
            // Despite the name this also spends: when enough souls are held, cost souls are
            // removed from the inventory at once, before any request is sent. When too few are
            // held, nothing is removed.
            if (Player.localPlayer.m_inventory.GetCountOfSoulsInInventory() < cost)
            {
                return false;
            }


            Player.localPlayer.m_inventory.RemoveItem(SOUL_ITEM_INDEX, cost);
            Debug.Log("HAS SOUL!");
            return true;
        }

        public void ClientRequestProjectileSyncEvent(int syncIndex, bool removed, byte[] additionalData, bool everyone, bool includeSelf, bool isStatic)
        {
            // A null additionalData is treated as empty, so the header is still sent on its own.
            byte[] additionalDataSafe = additionalData == null ? new byte[0] : additionalData;

            // Fixed header is an int sync index plus four bools: 4 + 1 + 1 + 1 + 1 = 8 bytes, then
            // the additional data. For example, 12 extra bytes gives a 20-byte buffer.
            byte[] bytes = new byte[8 + additionalDataSafe.Length];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(syncIndex);
                    binaryWriter.Write(removed);
                    binaryWriter.Write(everyone);
                    binaryWriter.Write(includeSelf);
                    binaryWriter.Write(isStatic);
                    binaryWriter.Write(additionalDataSafe);
                }
            }


            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, TABGPhoton.Common.SubOpCode.SendRemoveSyncEvent },
                {  ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        public void ClientRequestCleanseCurse(Curse curse, int cost = 3)
        {
            // Souls are taken before the request goes out; a return here means nothing was spent
            // and nothing is sent.
            if (!CheckIfHasSoul(cost))
                return;

            // The curse is sent as its database index cast to a byte, so the database position
            // must fit in 0–255 to survive the cast unchanged.
            byte buffIndex = (byte)m_CurseDatabase.GetCurseIndex(curse);

            byte[] bytes = new byte[] { LocalPlayer.PlayerIndex, buffIndex };

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.RemoveCurse },
                    { ParameterCode.Data, bytes}
                };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
            Debug.Log("Requesting to summon blessing: " + LocalPlayer.PlayerIndex);
        }
        public void ClientRequestChangeBlessings(int b1, int b2, int b3)
        {
            // Layout is player index (1 byte) followed by three int blessing IDs: 1 + 3 × 4 = 13
            // bytes.
            byte[] bytes = new byte[13];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(b1);
                    binaryWriter.Write(b2);
                    binaryWriter.Write(b3);

                }
            }

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.ChangeBlessings },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void ClientRequestSummonBlessing(int slotIndex, Curse blessing, int cost = 1)
        {
            // Souls are removed before the request goes out, and the blessing is sent as its
            // database index cast to a byte.
            if (!CheckIfHasSoul(cost))
                return;

            byte blessingIndex = (byte)m_CurseDatabase.GetBlessingIndex(blessing);

            // Three-byte payload: player index, slot index cast to a byte, and blessing index.
            byte[] bytes = new byte[] { LocalPlayer.PlayerIndex, (byte)slotIndex, blessingIndex };


            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.ChangeBlessings },
                    { ParameterCode.Data, bytes}
                };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
            Debug.Log("Requesting to summon blessing: " + LocalPlayer.PlayerIndex);
        }

        public void ClientRequestRespawnTeamMate(TABGPlayerClient deadTeamMate = null, int cost = 1)
        {
            // The dead-teammate check comes before CheckIfHasSoul, so souls are not spent when
            // there is nobody to revive.
            if (!HasDeadTeamMates())
            {
                Debug.LogError("Cant find dead teammate with group Index: ");
                return;
            }

            if (!CheckIfHasSoul(cost))
                return;

            // When no target is given, the first dead teammate in m_DeadPlayers order is chosen.
            if (deadTeamMate == null)
            {
                deadTeamMate = GetDeadTeamMates()[0];
            }

            // Write(0) writes an int, so the payload is four zero bytes followed by the teammate's
            // index byte: 4 + 1 = 5 bytes.
            byte[] bytes = new byte[5];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(0);
                    binaryWriter.Write(deadTeamMate.PlayerIndex);

                }
            }


            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.RespawnTeamMate },
                    { ParameterCode.Data, bytes}
                };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
            Debug.Log("Requesting to revive dead Teammate: " + deadTeamMate.PlayerName);
        }

        public void RequestClickInteract(WorldDrop drop)
        {
            // The world drop is identified by its network index, an int, so the payload is player
            // index (1 byte) plus 4 bytes = 5.
            int worldDropIndex = drop.NetworkIndex;

            byte[] bytes = new byte[5];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(worldDropIndex);

                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.ClickedOnDrop },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        public void RequestNewHealthState(float newHealth, byte index)
        {
            // Layout is target index byte then float health: 1 + 4 = 5 bytes. Unlike most requests
            // here, the index is the caller's argument, not the local player's.
            byte[] bytes = new byte[5];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(index);

                    binaryWriter.Write(newHealth);

                }
            }
            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.HealthState },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        void RequestNewSpectator(TABGPlayerClient playerToSpectate)
        {
            Debug.Log("Requesting for new Spectator..." + playerToSpectate.PlayerIndex);

            // The payload is just the chosen player's index byte.
            byte[] bytes = new byte[] { playerToSpectate.PlayerIndex };

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.NewSpectator },
                    { ParameterCode.Data, bytes}
                };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        void RemoveOldSpectator()
        {
            // Stops the old target's spectator view if it still has a handler. The field is then
            // cleared and listeners notified, even when no one was being spectated.
            if (m_SpectatingPlayer != null)
            {
                Debug.Log("Switching spec, disabling camera");
                if (m_SpectatingPlayer.NetworkPlayerHandler)
                {
                    m_SpectatingPlayer.NetworkPlayerHandler.StopSpectating();
                }
            }

            m_SpectatingPlayer = null;
            if (m_OnSpectatorChangedAction != null)
                m_OnSpectatorChangedAction();
        }


        void AssignNewSpectator(byte index)
        {
            // A lookup miss gives null, and the overload below then falls back to the spectator
            // screen.
            TABGPlayerClient foundPlayerToSpectate = FindAlivePlayer(index);

            AssignNewSpectator(foundPlayerToSpectate);
        }

        void AssignNewSpectator(TABGPlayerClient foundPlayerToSpectate)
        {
            // Applies a spectator target locally: it clears the old one, then either shows the
            // spectator screen (no target) or follows the new player. Listeners hear once from
            // RemoveOldSpectator and again on a successful switch.
            DisableSpectatorScreen();

            //If we are in spectate mode we need to change the spec target
            RemoveOldSpectator();

            // With no target, the spectator screen is shown again and m_SpectatingPlayer stays
            // null.
            if (foundPlayerToSpectate == null)
            {
                EnableSpectatorScreen();
                return;
            }

            if (foundPlayerToSpectate.PlayerObject == null)//Means were trying to spec someone thats currently uploading for some reason
            {
                // The target's current health, position and index are reused, so the rebuilt
                // object appears where the player already is. That gives StartSpectating and the
                // GetComponent call below an object to act on.
                RespawnPlayer(foundPlayerToSpectate, foundPlayerToSpectate.Health, foundPlayerToSpectate.PlayerPosition, foundPlayerToSpectate.PlayerIndex, 0);
                //Respawn the player while they are still uploading, on position they currently are, then spectate    
            }

            m_SpectatingPlayer = foundPlayerToSpectate;
            m_SpectatingPlayer.NetworkPlayerHandler.StartSpectating();
            // Player.spectatingPlayer is set from the target's game object, so a null PlayerObject
            // at this point would throw; the respawn above is what prevents it.
            Player.spectatingPlayer = m_SpectatingPlayer.PlayerObject.GetComponent<Player>();
            AssignAllStreamers allStreamers = FindObjectOfType<AssignAllStreamers>();
            if (allStreamers)
            {
                // Streamer setup is optional: it runs only when an AssignAllStreamers object
                // exists, and follows the target's hip transform.
                allStreamers.AssignToStreamer(m_SpectatingPlayer.PlayerHip);
            }
            if (m_OnSpectatorChangedAction != null)
                m_OnSpectatorChangedAction();
        }

        public void SendPassangerUpdate(Vector2 lookRotation, bool ads)
        {
            // Layout is player index (1), look x and y floats (8) and the ADS bool (1), 10 bytes
            // in total. It is sent unreliably, so a lost packet is not resent.
            byte[] bytes = new byte[10];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(lookRotation.x);
                    binaryWriter.Write(lookRotation.y);
                    binaryWriter.Write(ads);
                }
            }

            var parameters = new Dictionary<byte, object>(2)
            {

                { ParameterCode.SubOpCode, SubOpCode.LocalPlayerPassangerUpdate },
                { ParameterCode.Data, bytes},

            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, false);
        }

        public void ClientDoMiscEffect(byte victim, byte effectID, float amount, float duration)
        {
            // Order is victim, hit type, local player as source, effect ID, then float amount and
            // float duration. The reader must use the same order, since nothing in the payload
            // marks the fields.
            byte[] bytes = new byte[12];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(victim);
                    binaryWriter.Write(HitType.MiscEffect);
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(effectID);
                    binaryWriter.Write(amount);
                    binaryWriter.Write(duration);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.DoEffect },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void ClientDoEffect(byte victim, WeaponEffect w, float rangeMultiplier)
        {
            // Layout is victim (1), the weapon effect cast to a byte (1) and a float range
            // multiplier (4), 6 bytes in total.
            byte[] bytes = new byte[6];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(victim);
                    binaryWriter.Write((byte)w);
                    binaryWriter.Write(rangeMultiplier);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, SubOpCode.ClientDoWeaponEffect },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        public void TranscendToGod()
        {
            // Adds the Transcended flag with a bitwise OR, keeping any flags already set. The
            // local state is updated before the server is told.
            TABGPlayerState currentPlayerState = LocalPlayer.PlayerState;
            currentPlayerState |= TABGPlayerState.Transcended;

            LocalPlayer.UpdatePlayerState(currentPlayerState);
            SendLocalPlayerState();
        }
        public void RipShitUp()
        {
            TABGPlayerState currentPlayerState = LocalPlayer.PlayerState;
            // Same pattern as TranscendToGod, adding the Buff flag instead.
            currentPlayerState |= TABGPlayerState.Buff;

            LocalPlayer.UpdatePlayerState(currentPlayerState);
            SendLocalPlayerState();
        }

        void SendLocalPlayerState()
        {
            // The state is cast to a byte, so only the low eight bits of the flag set reach the
            // server.
            byte playerState = (byte)LocalPlayer.PlayerState;


            byte[] bytes = new byte[] { LocalPlayer.PlayerIndex, playerState };

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, SubOpCode.PlayerStateUpdate },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        public void SendChatMessage(string text)
        {
            // The text is capped at byte.MaxValue / 2 = 127 characters. UTF-16 uses 2 bytes per
            // char, so at most 254 bytes follow, which fits the one-byte length prefix. For
            // example, a 200-char message is cut to 127 chars, giving a 256-byte buffer.
            if (text.Length > byte.MaxValue / 2)
                text = text.Substring(0, byte.MaxValue / 2);
            Byte[] strBytes = Encoding.Unicode.GetBytes(text);
            // Two header bytes, the player index and the string byte length, come before the
            // encoded text.
            byte[] bytes = new byte[2 + strBytes.Length];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write((byte)strBytes.Length);
                    binaryWriter.Write(strBytes);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, SubOpCode.Chat },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void StartReviving(byte friendIndex)
        {
            ReviveState state = ReviveState.Start;

            // Four single-byte fields in order: revive state, reviver index, reviver group and the
            // friend's index. StopReviving and FinishedReviving use the same layout and differ
            // only in the state value.
            byte[] bytes = new byte[4];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write((byte)state);

                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(LocalPlayer.GroupIndex);
                    binaryWriter.Write(friendIndex);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.Revive },

                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void StopReviving(byte friendIndex)
        {
            Debug.Log("Client Stopped Reviving teammate: " + friendIndex);
            ReviveState state = ReviveState.Stop;

            // Same four-byte layout as StartReviving, with the Stop state.
            byte[] bytes = new byte[4];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write((byte)state);

                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(LocalPlayer.GroupIndex);
                    binaryWriter.Write(friendIndex);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.Revive },

                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void FinishedReviving(byte friendIndex)
        {
            ReviveState state = ReviveState.Finished;

            // Same four-byte layout as StartReviving, with the Finished state.
            byte[] bytes = new byte[4];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write((byte)state);

                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(LocalPlayer.GroupIndex);
                    binaryWriter.Write(friendIndex);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.Revive },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void ClientDamageCar(int carIndex, byte carPartIndex, float newHealth)
        {
            // Layout is player index (1), part index (1), int car index (4) and float new health
            // (4), 10 bytes. The part byte comes before the car index.
            byte[] bytes = new byte[10];

            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(carPartIndex);
                    binaryWriter.Write(carIndex);
                    binaryWriter.Write(newHealth);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.CarHit },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        public void ClientAddMarker(Vector3 position, Vector3 normal)
        {
            // Add and remove share the Marker sub-op; this second byte tells them apart.
            byte markerOPC = (byte)MarkerActionType.Add;

            // Player index (1) and action (1), then position and normal as six floats (24): 26
            // bytes.
            byte[] bytes = new byte[26];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(markerOPC);
                    binaryWriter.Write(position.x);
                    binaryWriter.Write(position.y);
                    binaryWriter.Write(position.z);

                    binaryWriter.Write(normal.x);
                    binaryWriter.Write(normal.y);
                    binaryWriter.Write(normal.z);
                }
            }


            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.Marker },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void ClientRemoveMarker()
        {
            byte markerOPC = (byte)MarkerActionType.Remove;

            // A remove carries only the player index and action byte; no marker ID is sent.
            byte[] bytes = new byte[2];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(markerOPC);

                }
            }


            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.Marker },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        public void SendCarTempUpdate(Vector3 carPos, Quaternion carRot, int carIndex)
        {
            // The rotation is compressed by NetworkOptimizationHelper, and its returned length
            // sets the buffer size.
            byte[] optRotation = NetworkOptimizationHelper.OptimizeQuaternion(carRot);

            // Player index (1) and position floats (12) make 13, then the packed rotation, then
            // the int car index (4). The update is sent unreliably, so a lost packet is not
            // resent.
            byte[] bytes = new byte[13 + optRotation.Length + 4];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(carPos.x);
                    binaryWriter.Write(carPos.y);
                    binaryWriter.Write(carPos.z);
                    binaryWriter.Write(optRotation);
                    binaryWriter.Write(carIndex);

                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.CarTempUpdate },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, false);
        }
        public void SendCarUpdate(Vector3 carPos, Quaternion carRot, Vector3 carInput, CarDrivingState state)
        {
            byte[] optRotation = NetworkOptimizationHelper.OptimizeQuaternion(carRot);
            // The input vector is compressed like the rotation, and both returned arrays set the
            // buffer size.
            byte[] optInput = NetworkOptimizationHelper.OptimizeDirection(carInput);


            // Fixed part is player index (1), position (12) and the driving-state byte (1), 14
            // bytes in total. Rotation and input bytes sit between the position and the state
            // byte.
            byte[] bytes = new byte[14 + optRotation.Length + optInput.Length];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(carPos.x);
                    binaryWriter.Write(carPos.y);
                    binaryWriter.Write(carPos.z);
                    binaryWriter.Write(optRotation);
                    binaryWriter.Write(optInput);
                    binaryWriter.Write((byte)state);
                }
            }

            var parameters = new Dictionary<byte, object>(1)
            {
                { ParameterCode.SubOpCode, CustomSubOpCodes.CarUpdate },
                { ParameterCode.Data, bytes}
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, false);
        }
        /// <summary>
        /// Sends the loadout inventory weapons to the server as is
        /// </summary>
        public void ClientChangedWeapon(int w1, int w2, int w3, int throwable, byte slotFlag, int[] allAttachments)
        {
            // Fixed part is player index (1), slot flag (1), three weapon ints (12) and the
            // throwable int (4), 18 bytes. The attachment block adds a 4-byte count plus 4 bytes
            // per entry. For example, 3 attachments give 18 + 4 + 12 = 34 bytes.
            int attLenght = allAttachments.Length;

            byte[] bytes = new byte[18 + (4 + 4 * attLenght)];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(slotFlag);

                    binaryWriter.Write(w1);
                    binaryWriter.Write(w2);
                    binaryWriter.Write(w3);


                    // The count comes before the list so a reader knows where the attachments end.
                    // The throwable follows the list, so its position shifts with the attachment
                    // count.
                    binaryWriter.Write(attLenght);

                    for (int i = 0; i < attLenght; i++)
                    {
                        binaryWriter.Write(allAttachments[i]);
                    }

                    binaryWriter.Write(throwable);



                }

            }
            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.WeaponChanged },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        /// <summary>
        /// Sets the flag of FireMode in Weapon State
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="extraData">Consider array for additional information for specific firemodes (Like Throwables)</param>
        public void SendPlayerFireUpdate(FiringMode mode, int ammoType, byte[] extraData = null)
        {
            // A null extraData is treated as empty, so the 6-byte header of player index (1), mode
            // (1) and ammo type int (4) is still sent.
            if (extraData == null)
                extraData = new byte[0];
            byte[] bytes = new byte[6 + extraData.Length];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write((byte)mode);
                    binaryWriter.Write(ammoType);
                    if (extraData.Length > 0)
                    {
                        binaryWriter.Write(extraData);
                    }
                }
            }

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, SubOpCode.PlayerFiringMode },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }
        /// <summary>
        /// Called from Eventhandler at Network player
        /// </summary>
        public void SendPlayerUpdate(Vector3 pos, Vector2 rot, Vector3 movementDir, byte movementFlags, bool ads)
        {

            // Movement direction is compressed first, because its length sets the buffer size.
            byte[] optDir = NetworkOptimizationHelper.OptimizeDirection(movementDir);

            // Fixed part: player index (1), position (12), two rotation floats (8), the ADS bool
            // (1) and the movement-flags byte (1), 23 bytes in total. The compressed direction
            // sits between ADS and the flags. The update is sent unreliably.
            byte[] bytes = new byte[23 + optDir.Length];


            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(pos.x);
                    binaryWriter.Write(pos.y);
                    binaryWriter.Write(pos.z);

                    binaryWriter.Write(rot.x);
                    binaryWriter.Write(rot.y);

                    binaryWriter.Write(ads);

                    binaryWriter.Write(optDir);

                    binaryWriter.Write(movementFlags);
                }
            }




            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, SubOpCode.PlayerUpdate },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, false);
        }
        public void ClientChangeGear(int[] gear)
        {
            int length = gear.Length;
            // Player index (1), an int count (4) and 4 bytes per gear entry. For example, 5
            // entries give 1 + 4 + 20 = 25 bytes; an empty array still sends the index and a zero
            // count.
            byte[] bytes = new byte[(length * 4) + 4 + 1];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);

                    binaryWriter.Write(length);
                    for (int i = 0; i < length; i++)
                    {
                        binaryWriter.Write(gear[i]);
                    }
                }
            }

            var parameters = new Dictionary<byte, object>(1)
                {
                    { ParameterCode.SubOpCode, CustomSubOpCodes.GearChanged },
                    { ParameterCode.Data, bytes}
                };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);



        }

        public void ClientRequestHeal(int healItemIndex)
        {
            Debug.Log("Requesting healing...");
            // Player index (1) followed by the int heal item index (4), 5 bytes in total.
            byte[] bytes = new byte[5];
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(LocalPlayer.PlayerIndex);
                    binaryWriter.Write(healItemIndex);

                }
            }

            // The entries are listed in a different order than elsewhere, but dictionary lookups
            // are by key, so the order does not affect what the server receives.
            var parameters = new Dictionary<byte, object>(2)
            {
                { ParameterCode.Data, bytes},
                { ParameterCode.SubOpCode , CustomSubOpCodes.Healing }
            };

            SendMessageToServer(TABGPhoton.Common.OperationCode.RPCCall, parameters, true);
        }

        #endregion

    }
}
