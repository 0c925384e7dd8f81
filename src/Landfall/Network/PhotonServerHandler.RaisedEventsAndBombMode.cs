/*
 * Builds the client's requests to the game server, handles the bomb-mode and gun-purchase events
 * that come back, and runs end-of-match flow, along with player and team lookups for a partial
 * PhotonServerHandler. Most outgoing requests write their fields with BinaryWriter into a byte
 * array sized for exactly those fields. Each puts that array under ParameterCode.Data and an
 * EventTags value under ParameterCode.Custom, then sends it to SendMessageToServer as RaiseEvent;
 * PingPhotonServer instead uses the Ping operation with no tag. Incoming handlers read their
 * payloads with BinaryReader in the order the fields were written. The bomb handlers share
 * m_PlantedBomb: HandleBombPlanted sets it and HandleBombStartDefuse reads it. EndGame shows a
 * placement and leaves the room two seconds later, while BrawlEnded runs a coroutine that clears
 * players, shows scores and a podium, and then loads the menu scene.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ExitGames.Client.Photon;
using TABGPhoton.Common;
using System.IO;
using System.Collections;

namespace Landfall.Network
{
    public partial class PhotonServerHandler : MonoBehaviour
    {
        //Dictionart of our current projectile sync pairs
        Dictionary<int, ProjectileSyncWatcher> m_ProjectileSyncInPlay = new Dictionary<int, ProjectileSyncWatcher>();

        //Active world spells
        Dictionary<int, WorldDrop> m_SpellDropsInPlay = new Dictionary<int, WorldDrop>();

        Dictionary<int, byte> m_SoulsInPlay = new Dictionary<int, byte>();


        /// <summary>
        /// Sends the local player's index and a direction as the plane-drop request. SpawnPlane
        /// hands this method to the Dropper as a callback, so the plane decides when it is sent.
        /// </summary>
        public void ClientRequestPlaneDrop(Vector3 forward)
        {
            // The 13 bytes are a one-byte player index plus three 4-byte floats. A MemoryStream
            // over a fixed array cannot grow, so writing more than the buffer holds throws
            // NotSupportedException.
            byte[] data = new byte[13];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                    writer.Write(forward.x);
                    writer.Write(forward.y);
                    writer.Write(forward.z);
                }
            }

            // Every RaiseEvent request in this class shares one operation code, so the tag under
            // ParameterCode.Custom is what tells them apart.
            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_RequestPlaneDrop } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Uses the same 13-byte layout as the plane-drop request, carrying the landing position
        /// under a different tag.
        /// </summary>
        public void ClientSkydivingLand(Vector3 pos)
        {
            byte[] data = new byte[13];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                    writer.Write(pos.x);
                    writer.Write(pos.y);
                    writer.Write(pos.z);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_SkydivingLand } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Resolves the seat to a tracked car before sending. A seat with no Car parent returns
        /// silently, while a car or seat the handler does not know is logged as an error and
        /// nothing is sent.
        /// </summary>
        public void ClientRequestSeat(Seat seat, SeatAction action)
        {
            var carRef = seat.GetComponentInParent<Car>();

            if (carRef == null)
            {
                return;
            }

            var tabgCar = m_Cars.Find(c => c.CarReference == carRef);

            if (tabgCar == null)
            {
                Debug.LogError("Cant find carRef for seat: " + seat.NetworkIndex, seat);
                return;
            }

            // The looked-up seat only decides whether to send; the index written below comes from
            // the seat argument itself.
            var actualSeat = tabgCar.FindSeat(seat.NetworkIndex);

            if (actualSeat == null)
            {
                Debug.LogError("Cant Find Seat With Index: " + seat.NetworkIndex);
                return;
            }

            int carIndex = tabgCar.CarIndex;
            // The 10 bytes hold the player index byte, the int car index, the seat index and the
            // action cast to one byte, which leaves 4 bytes for the seat index.
            byte[] data = new byte[10];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                    writer.Write(carIndex);
                    writer.Write(seat.NetworkIndex);
                    writer.Write((byte)action);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_Seat } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// The layout is the player index, one length byte, then the UTF-16 bytes of the text.
        /// </summary>
        public void ClientRequestTalkingRockThrow(Vector3 pos, Vector3 rot, string text)
        {
            // Capping the text at 127 characters (byte.MaxValue / 2 in integer division) keeps the
            // UTF-16 byte count at 254 or less, so it fits the single length byte. For example,
            // 200 characters are cut to 127, which encode to 254 bytes.
            if (text.Length > byte.MaxValue / 2)
                text = text.Substring(0, byte.MaxValue / 2);
            var bytes = System.Text.Encoding.Unicode.GetBytes(text);
            // The two extra bytes hold the player index and the length, so "hi" encodes to 4 bytes
            // and gets a 6-byte buffer.
            var data = new Byte[bytes.Length + 2];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                    writer.Write((byte)(bytes.Length));
                    writer.Write(bytes);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_RequestTalkingRockThrow } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Wraps an arbitrary payload behind a 4-byte int length prefix, so a 10-byte payload is
        /// sent as 14 bytes.
        /// </summary>
        public void ClientSendACDataChannelRequest(byte[] data)
        {
            var writeData = new Byte[data.Length + 4];
            using (MemoryStream stream = new MemoryStream(writeData))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(data.Length);
                    writer.Write(data);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, writeData }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_SendAC } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Sends the 64-bit value as 8 bytes, with no player index in front; BinaryWriter writes
        /// them little-endian.
        /// </summary>
        public void SendCacheState(ulong cacheState)
        {
            byte[] data = new byte[8];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(cacheState);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_ACEvent }, { TABGPhoton.Common.ParameterCode.Data, data } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// The throw request holds the player index, an int item index, an int count, then position
        /// and rotation as six floats: 1 + 4 + 4 + 24 = 33 bytes.
        /// </summary>
        public void ClientRequestThrow(int index, int count, Vector3 pos, Vector3 rot)
        {
            byte[] data = new byte[33];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                    writer.Write(index);
                    writer.Write(count);
                    writer.Write(pos.x);
                    writer.Write(pos.y);
                    writer.Write(pos.z);
                    writer.Write(rot.x);
                    writer.Write(rot.y);
                    writer.Write(rot.z);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_RequestThrow } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Same as the throw request without rotation: 1 + 4 + 4 + 12 = 21 bytes.
        /// </summary>
        public void ClientRequestDrop(int index, int count, Vector3 pos)
        {
            byte[] data = new byte[21];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                    writer.Write(index);
                    writer.Write(count);
                    writer.Write(pos.x);
                    writer.Write(pos.y);
                    writer.Write(pos.z);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_RequestDrop } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Sends the player index, the pickup's network index and the target slot; the 6-byte
        /// buffer fits this only if the network index is written as 4 bytes.
        /// </summary>
        public void ClientRequestPickUp(Pickup weaponPickUp, byte slot)
        {
            var foundWeapon = FindWeapon(weaponPickUp.NetworkIndex);

            byte[] data = new byte[6];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                    writer.Write(weaponPickUp.NetworkIndex);
                    writer.Write(slot);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_RequestPickUp } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Packs a damage report whose tail depends on whether a physics force is attached. A rig
        /// index of 255 means no force, and a specificOwner of 255 means the local player's index
        /// is written as the first byte.
        /// </summary>
        public void DamageEntity(byte entityIndex, float newHealth, Vector3 dir, ForceWrapper wrapper, byte specificOwner, bool dontReturnToSender)
        {
            Vector3 force = wrapper.Force;
            byte rigIndex = wrapper.RigIndex;
            byte forceMode = wrapper.ForceMode;
            bool forceUsed = rigIndex != byte.MaxValue;
            var byteToUse = specificOwner == byte.MaxValue ? LocalPlayer.PlayerIndex : specificOwner;

            int forceDataSize = sizeof(float) * 3 + sizeof(byte) + sizeof(byte);

            // The fixed part is 1 + 1 + 4 + 12 + 1 = 19 bytes. With a force it adds 12 + 1 + 1 =
            // 14 bytes for 33 in total; without one it adds a single bool for 20.
            byte[] data = new byte[sizeof(byte) + sizeof(byte) + sizeof(float) + sizeof(float) * 3 + sizeof(bool) + (forceUsed ? forceDataSize : sizeof(bool))];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(byteToUse);
                    writer.Write(entityIndex);
                    writer.Write(newHealth);
                    writer.Write(dir.x);
                    writer.Write(dir.y);
                    writer.Write(dir.z);
                    // This flag is what a reader checks to know which tail follows, so it has to
                    // stay ahead of the branch. When a force is attached, dontReturnToSender is
                    // not written at all.
                    writer.Write(forceUsed);
                    if (forceUsed)
                    {
                        writer.Write(force.x);
                        writer.Write(force.y);
                        writer.Write(force.z);
                        writer.Write(rigIndex);
                        writer.Write(forceMode);
                    }
                    else
                    {
                        writer.Write(dontReturnToSender);
                    }
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_RequestDamageEntity } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Uses the Photon Ping operation with only the raw id bytes, unlike PingUnityServer, which
        /// goes through RaiseEvent with the Client_Ping tag.
        /// </summary>
        void PingPhotonServer()
        {
            //Creat some fake data
            var id = UnityEngine.Random.Range(int.MinValue, int.MaxValue);

            // The id is registered with PingHandler before sending, then sent as BitConverter's 4
            // bytes in the machine's byte order.
            PingHandler.AddPingMessage(id);

            var data = BitConverter.GetBytes(id);
            var photonMessage = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data } };

            SendMessageToServer(TABGPhoton.Common.OperationCode.Ping, photonMessage, true);
        }

        void PingUnityServer()
        {
            //Creat some fake data
            var id = UnityEngine.Random.Range(int.MinValue, int.MaxValue);

            PingHandler.AddPingMessage(id);

            var data = BitConverter.GetBytes(id);
            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_Ping } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// Calls ChangeWeaponType(Int32.MaxValue) on every player in AllPlayers; how that value is
        /// handled is up to ChangeWeaponType.
        /// </summary>
        public void ClearWeaponsOfPlayers()
        {
            foreach (var player in AllPlayers)
            {
                player.ChangeWeaponType(Int32.MaxValue);
            }
        }

        /// <summary>
        /// Tries startIndex, then each following index, until FindPlayer returns someone, alive or
        /// dead. The byte increment wraps from 255 to 0 under default unchecked arithmetic, and
        /// each miss adds one recursion level.
        /// </summary>
        TABGPlayerClient FindNextInLinePlayer(byte startIndex)
        {
            var found = FindPlayer(startIndex);
            if (found == null)
            {
                startIndex++;
                return FindNextInLinePlayer(startIndex);
            }
            else
            {
                return found;
            }
        }

        /// <summary>
        /// The defuse and stop-defuse requests carry an empty payload; only their event tags
        /// differ.
        /// </summary>
        public void RequestDefuse()
        {
            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, new byte[0] }, { TABGPhoton.Common.ParameterCode.Custom, TABGPhoton.Common.EventTags.Client_BombDefuse } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        public void RequestPlantBomb()
        {
            // Only the local player's position is sent, as three floats in 12 bytes.
            var pos = LocalPlayer.PlayerPosition;

            byte[] data = new byte[12];
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(pos.x);
                    writer.Write(pos.y);
                    writer.Write(pos.z);
                }
            }

            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, TABGPhoton.Common.EventTags.Client_BombPlant } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        public void RequestStopDefuse()
        {
            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, new byte[0] }, { TABGPhoton.Common.ParameterCode.Custom, TABGPhoton.Common.EventTags.Client_BombDefuseStop } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        /// <summary>
        /// The buy payload comes ready-made from BuyGunWrapper.GetData and is sent unchanged.
        /// </summary>
        public void RequestBuyWeapon(BuyGunWrapper wrap)
        {
            var data = wrap.GetData();
            var serializedData = new Dictionary<byte, object>() { { TABGPhoton.Common.ParameterCode.Data, data }, { TABGPhoton.Common.ParameterCode.Custom, EventTags.Client_BuyGun } };
            SendMessageToServer(TABGPhoton.Common.OperationCode.RaiseEvent, serializedData, true);
        }

        public void HandleBombStopDefuse(EventData data)
        {
            var obj = data.Parameters;
            // The payload's first byte is a player index, and the event is ignored unless it names
            // the local player.
            var innerData = (byte[])obj[ParameterCode.Data];

            // Pleb check
            if (innerData[0] != LocalPlayer.PlayerIndex)
                return;

            LocalPlayer.NetworkPlayerHandler.StopDefuseBomb();
        }

        /// <summary>
        /// Reads a player byte and a float defuse time, 5 bytes in all. It passes m_PlantedBomb's
        /// transform, so HandleBombPlanted must have run first to set that field.
        /// </summary>
        public void HandleBombStartDefuse(EventData data)
        {
            var obj = data.Parameters;
            var innerData = (byte[])obj[ParameterCode.Data];

            byte indexOfPlayer;
            float timeToDefuse;
            using (MemoryStream stream = new MemoryStream(innerData))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    indexOfPlayer = reader.ReadByte();
                    timeToDefuse = reader.ReadSingle();
                }
            }
            // Pleb check
            if (indexOfPlayer != LocalPlayer.PlayerIndex)
                return;

            LocalPlayer.NetworkPlayerHandler.StartDefuseBomb(m_PlantedBomb.transform, timeToDefuse);
        }

        public void HandleBombPlanted(EventData data)
        {
            var obj = data.Parameters;
            // The layout is a player byte, the bomb position as three floats, then the explode
            // time: 17 bytes. Every client spawns the bomb and starts the timer, since there is no
            // local-player check.
            var innerData = (byte[])obj[ParameterCode.Data];

            byte indexOfPlayer;
            Vector3 posOfBomb;
            float timeToExplode;
            using (MemoryStream stream = new MemoryStream(innerData))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    indexOfPlayer = reader.ReadByte();
                    posOfBomb = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    timeToExplode = reader.ReadSingle();
                }
            }

            Debug.Log("Bomb planted by: " + indexOfPlayer + " Timer: " + timeToExplode);

            GM_CustomEvent.instance?.DoCustomEventWithTag("Plant");

            // Storing the instance is what lets HandleBombStartDefuse pass the bomb's transform to
            // StartDefuseBomb.
            m_PlantedBomb = Instantiate(m_BombPlantedDrop, posOfBomb, Quaternion.identity);
            GM_Timer.instance.SetTimer(timeToExplode, "BombPlant");
        }

        public void HandlePlayerGunPurchase(EventData data)
        {
            var obj = data.Parameters;
            // Reads the player, weapon type, weapon id, weapon index, ammo and attachment count,
            // then that many int attachment ids. Weapon type and weapon index are read only to
            // move the stream forward.
            var innerData = (byte[])obj[ParameterCode.Data];
            int weaponID;
            int nrOfAttachments;
            int[] attachments;
            int ammoQuantity;

            byte indexOfPlayer;

            using (MemoryStream stream = new MemoryStream(innerData))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    indexOfPlayer = reader.ReadByte();
                    var weaponType = reader.ReadSingle();
                    weaponID = reader.ReadInt32();
                    var weaponIndex = reader.ReadInt32();
                    ammoQuantity = reader.ReadInt32();
                    nrOfAttachments = reader.ReadInt32();
                    // Checks the count against the bytes left before allocating, so a negative or
                    // oversized count is logged and dropped. For example, 12 remaining bytes allow
                    // at most 3 attachments.
                    if (nrOfAttachments < 0 || nrOfAttachments > (stream.Length - stream.Position) / sizeof(int))
                    {
                        Debug.LogError("Invalid attachment count in gun purchase: " + nrOfAttachments);
                        return;
                    }
                    attachments = new int[nrOfAttachments];
                    for (int i = 0; i < nrOfAttachments; i++)
                    {
                        attachments[i] = reader.ReadInt32();
                    }
                }
            }

            Debug.Log("Handle gun purchase: " + indexOfPlayer + " :  " + weaponID);

            // Only the buyer's own client attaches the items, and it does so two frames later
            // through WaitFramesThen.
            if (indexOfPlayer == LocalPlayer.PlayerIndex)
            {
                Action act = () =>
                {
                    AttachWeaponToLocalPLayer(weaponID, nrOfAttachments, attachments, ammoQuantity);
                };

                StartCoroutine(WaitFramesThen(2, act));
            }
        }

        /// <summary>
        /// Looks up all prefabs by id first, then picks up a new weapon instance. It then picks up
        /// each attachment and attaches it to CurrentWeapon, which relies on the weapon just picked
        /// up being current.
        /// </summary>
        private void AttachWeaponToLocalPLayer(int weaponID, int nrOfAttachments, int[] attachments, int ammoQuantity)
        {
            Debug.Log("Callback from server buyiung gunzzz");
            GameObject weaponPrefab = m_LootDatabase.GetDataEntry(weaponID).prefab;
            GameObject[] attachmentPrefabs = new GameObject[nrOfAttachments];
            for (int i = 0; i < nrOfAttachments; i++)
            {
                attachmentPrefabs[i] = m_LootDatabase.GetDataEntry(attachments[i]).prefab;
            }

            // Each PickUp receives a fresh Instantiate of the prefab's Pickup, so the database
            // prefabs are only read.
            Player.localPlayer.m_interactionHandler.PickUp(Instantiate(weaponPrefab.GetComponent<Pickup>()), true, Pickup.EquipSlots.None, -1);

            for (int i = 0; i < nrOfAttachments; i++)
            {
                Player.localPlayer.m_interactionHandler.PickUp(Instantiate(attachmentPrefabs[i].GetComponent<Pickup>()), true, Pickup.EquipSlots.None, -1);
                Player.localPlayer.m_inventory.Attatch(attachmentPrefabs[i].GetComponent<Pickup>().m_itemIndex, Player.localPlayer.m_weaponHandler.CurrentWeapon, Pickup.EquipSlots.None);
            }

            var gunPrefab = weaponPrefab.GetComponent<Gun>();

            // Ammo is granted only when the prefab has a Gun with an ammo type, and the quantity
            // is set on the spawned pickup before it is picked up.
            if (gunPrefab && gunPrefab.m_ammoType)
            {
                var ammoSpawn = Instantiate(gunPrefab.m_ammoType);
                ammoSpawn.GetComponent<Pickup>().m_quanitity = ammoQuantity;
                Player.localPlayer.m_interactionHandler.PickUp(ammoSpawn.GetComponent<Pickup>(), true, Pickup.EquipSlots.None, -1);
            }
        }

        /// <summary>
        /// Logs an error and stops outside Brawl mode; otherwise the ending runs as a coroutine.
        /// </summary>
        public void BrawlEnded(byte indexOfWinner, float waitTime)
        {
            if (CurrentGameMode != GameMode.Brawl)
            {
                Debug.LogError("Trying to end brawl but the current game mode does not match?");
                return;
            }

            StartCoroutine(BrawlEndCoroutine(indexOfWinner, waitTime));
        }

        /// <summary>
        /// All waits use real time, so time scale does not stretch them: the given wait, then 5 s
        /// of scoreboard, then 5 s of podium before the menu loads. With a waitTime of 3 that is
        /// about 13 s, plus one frame per destroyed player.
        /// </summary>
        IEnumerator BrawlEndCoroutine(byte indexOfWinner, float time)
        {
            var winnersInTeam = GetPlayersInTeam(indexOfWinner).PlayersInTeam;

            string winnerString = "Winners\n";
            for (int i = 0; i < winnersInTeam.Count; i++)
            {
                winnerString += winnersInTeam[i].PlayerName + "\n";
            }

            yield return new WaitForSecondsRealtime(time);

            if (LocalPlayer.PlayerObject != null)
            {
                Destroy(LocalPlayer.PlayerObject);
            }

            // The count is taken once, and the loop yields a frame after each destroy, spreading
            // the destroys over several frames.
            var players = m_AlivePlayers.Count;
            for (int i = 0; i < players; ++i)
            {
                var o = m_AlivePlayers[i].PlayerObject;

                if (o != null)
                {
                    Destroy(o);
                    yield return 0;
                }
            }

            ClientGameHandler.UIHandler.HideHUD();

            var battleCamera = FindObjectOfType<BattleCameraTAG>();

            battleCamera.Init();

            float scoreBoardTime = 5f;

            m_ShowScoreBoardForSecondsAction(scoreBoardTime);

            SpawnScoresPodium(winnersInTeam);

            yield return new WaitForSecondsRealtime(scoreBoardTime);

            battleCamera.GoToPodium();

            yield return new WaitForSecondsRealtime(scoreBoardTime);

            ReloadScene.LoadMenuSceneNow();
        }

        public void OnConnectionProblem()
        {
            m_GameHandler.ConnectionProblem();
        }
        public void OnConnectionProblemSolved()
        {
            m_GameHandler.ConnectionProblemSolved();
        }
        public void StartFlying(Vector3 start, Vector3 end)
        {
            // Halts the local player's network handler before spawning the plane.
            KillLocalPlayerNetwork();
            SpawnPlane(start, end);
        }

        public void OpenDoors()
        {
            // Opens only the doors whose parent BrawlSpawnHouseTag has a TeamID equal to the local
            // player's group.
            var doors = FindObjectsOfType<MapDoorTAG>();
            for (int i = 0, l = doors.Length; i < l; i++)
            {
                var d = doors[i];
                var house = d.GetComponentInParent<BrawlSpawnHouseTag>();

                if (house.TeamID == LocalPlayer.GroupIndex)
                {
                    d.OpenDoor();
                }
            }
        }

        void SpawnScoresPodium(List<TABGPlayerClient> players)
        {
            var podium = FindObjectOfType<ScorePodiumHandler>();

            podium.Populate(players);
        }

        void KillLocalPlayerNetwork()
        {
            if (LocalPlayer != null)
            {
                LocalPlayer.NetworkPlayerHandler.HaltNetwork();
            }
        }

        void SpawnPlane(Vector3 start, Vector3 end)
        {
            // The plane gets ClientRequestPlaneDrop as its callback, so the drop request goes out
            // whenever the Dropper calls it.
            m_SpawnedPlane = Instantiate(m_Plane).GetComponent<Dropper>();
            m_SpawnedPlane.ClientInit(start, end, ClientRequestPlaneDrop);
        }

        void GivePlacement(byte placement, byte indexOfWinner = byte.MaxValue)
        {
            ShowPlacement(placement, indexOfWinner);
        }

        /// <summary>
        /// Compares the winner with the local group, not the player index, so every member of the
        /// winning team gets placement 1 and everyone else gets 2.
        /// </summary>
        public void EndGame(byte indexOfWinner)
        {
            PhotonServerConnector.RetrieveStats = true;
            GameEnded = true;

            if (indexOfWinner == LocalPlayer.GroupIndex)
            {
                Debug.Log("Local Player won!");
                GivePlacement(1, indexOfWinner);

                if (LocalPlayer.NetworkPlayerHandler != null)
                    Destroy(LocalPlayer.NetworkPlayerHandler);
            }
            else
            {
                // In Brawl, an active locked-out screen is destroyed and its static flag reset
                // before the placement is shown.
                if (CurrentGameMode == GameMode.Brawl && UILockedOutScreen.IS_ACTIVE)
                {
                    var lockedOutScreen = FindObjectOfType<UILockedOutScreen>();
                    if (lockedOutScreen)
                    {
                        Destroy(lockedOutScreen.gameObject);
                    }
                    UILockedOutScreen.IS_ACTIVE = false;
                }

                GivePlacement(2, indexOfWinner);
            }
        }

        /// <summary>
        /// Asks to leave the room and then disconnects right away; the logged value is what
        /// OpLeaveRoom returned.
        /// </summary>
        void LeaveRoom()
        {
            var result = m_Client.OpLeaveRoom();
            m_Client.Disconnect();

            Debug.Log("Leaving Room: Result " + result);
        }

        /// <summary>
        /// Forwards the text to the kill callback with -1 as the second argument.
        /// </summary>
        public void ShowDownEvent(string v)
        {
            m_OnKillAction(v, -1);
        }

        /// <summary>
        /// Shows the placement through the callback if one is set, marks the exit as
        /// self-initiated, clears the remembered room, and leaves two seconds later through
        /// WaitThen.
        /// </summary>
        void ShowPlacement(byte placement, byte indexOfWinner = byte.MaxValue)
        {
            if (m_OnShowPlacementAction != null)
            {
                m_OnShowPlacementAction(placement, indexOfWinner);
            }

            DidSelfLeave = true;
            PhotonServerConnector.LastRoom = String.Empty;
            PhotonServerConnector.RetrieveStats = true;
            StartCoroutine(WaitThen(2f, LeaveRoom));
        }

        /// <summary>
        /// Unlike ShowPlacement, this leaves at once and loads the menu scene in the same call;
        /// DidSelfLeave records the caller's flag.
        /// </summary>
        public void Disconnect(bool selfDisconnect = false)
        {
            DidSelfLeave = selfDisconnect;
            LeaveRoom();
            ReloadScene.LoadMenuSceneNow();
        }

        /// <summary>
        /// Focuses on the spectated player when spectating and on the local player otherwise, then
        /// gathers that player's group. Dead members are included, because includeDead is passed as
        /// true.
        /// </summary>
        public TABGPlayerClient[] GetTeamMates(bool includeLocalPlayer, bool hard = false)
        {
            TABGPlayerClient FocusedPlayer;
            byte groupIndex;
            if (IsSpectating)
            {
                FocusedPlayer = m_SpectatingPlayer;
                groupIndex = m_SpectatingPlayer.GroupIndex;
            }
            else
            {
                groupIndex = LocalPlayer.GroupIndex;
                FocusedPlayer = LocalPlayer;
            }

            var teamMates = FindGroup(groupIndex, true); //find all alive players in our group
            // Without includeLocalPlayer the focused player is removed. With it and hard false, a
            // focused player who is the group's only member is removed too, so a solo player gets
            // an empty array unless hard is true.
            if (!includeLocalPlayer)
            {
                if (teamMates.Contains(FocusedPlayer))
                {
                    teamMates.Remove(FocusedPlayer);
                }
            }
            else
            {
                if (!hard)
                {
                    if (teamMates.Contains(FocusedPlayer) && teamMates.Count <= 1)
                    {
                        teamMates.Remove(FocusedPlayer);
                    }
                }
            }

            return teamMates.ToArray();
        }

        NetworkGun FindWeapon(int index)
        {
            return m_Weapons.Find(w => w.GunIndex == index);
        }

        /// <summary>
        /// Alive players are searched first, so an index in both lists resolves to the alive entry;
        /// the result is null when neither list has it.
        /// </summary>
        TABGPlayerClient FindPlayer(byte index)
        {
            var p = FindAlivePlayer(index);
            if (p == null)
                p = FindDeadPlayer(index);

            return p;
        }

        TABGPlayerClient FindAlivePlayer(byte index)
        {
            return m_AlivePlayers.Find(p => p.PlayerIndex == index);
        }

        TABGPlayerClient FindDeadPlayer(byte index)
        {
            return m_DeadPlayers.Find(p => p.PlayerIndex == index);
        }

        /// <summary>
        /// FindAll returns new lists, so callers such as GetTeamMates can remove entries without
        /// changing m_AlivePlayers. Dead members are appended after the alive ones.
        /// </summary>
        List<TABGPlayerClient> FindGroup(byte groupIndex, bool includeDead)
        {
            var alive = m_AlivePlayers.FindAll(p => p.GroupIndex == groupIndex);
            var dead = m_DeadPlayers.FindAll(p => p.GroupIndex == groupIndex);

            if (includeDead)
            {
                alive.AddRange(dead);
            }
            return alive;
        }

        //Disconnect all our networking
        void OnApplicationQuit()
        {
            // Quitting and destroying both disconnect the peer and stop its thread; the null check
            // covers a handler whose client was never created.
            if (m_Client == null)
                return;

            m_Client.loadBalancingPeer.Disconnect();
            m_Client.loadBalancingPeer.StopThread();
        }

        void OnDestroy()
        {
            if (m_Client == null)
                return;

            m_Client.loadBalancingPeer.Disconnect();
            m_Client.loadBalancingPeer.StopThread();
        }

        /// <summary>
        /// A value-type record of a weapon's index, unique id, quantity and spawn position; as a
        /// struct it is copied into and out of the collections below.
        /// </summary>
        struct WeaponStub
        {
            public int Index;
            public int UniqueIdentifier;
            public int Quantity;
            public Vector3 SpawnPosition;
        }
        Dictionary<int, WeaponStub> m_weaponsToSpawn = new Dictionary<int, WeaponStub>();
        List<WeaponStub> m_weaponsSpawnedThisFrame = new List<WeaponStub>();
    }
}
