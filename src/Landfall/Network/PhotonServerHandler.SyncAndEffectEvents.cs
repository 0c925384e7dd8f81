/*
 * Decodes binary event payloads from the game server and applies them to client-side players,
 * projectiles, drops, the ring, the plane and spectating. Most public handlers follow one pattern:
 * they wrap the event's data parameter in a MemoryStream and BinaryReader, read fields in a fixed
 * order and then act on the result. Players are looked up by their one-byte index, and changes
 * usually go first to the player record and then to its NetworkPlayerHandler when one exists.
 * Projectile watchers, spell drops and souls live in per-index maps that several handlers share,
 * so the order in which the server sends create, re-index, sync and destroy events matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using TABGPhoton.Common;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Landfall.Network
{
    // Handles events, sends player data etc
    public partial class PhotonServerHandler : MonoBehaviour
    {
        /// <summary>
        /// Runs as a coroutine. The payload starts with an 8-byte header: an int sync index, a
        /// destroy flag and three skipped bytes. When the watcher is kept, a type byte and a
        /// payload whose layout depends on that type follow.
        /// </summary>
        IEnumerator IHandleProjectileSyncEvent(EventData data)
        {
            // Yields once before parsing, so the work runs in a later frame and not inside the
            // event callback that started the coroutine.
            yield return new WaitForSeconds(0);
            // Declared outside the using blocks so the check after parsing can still see it once
            // the reader is disposed.
            int index;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    index = reader.ReadInt32();
                    bool destroyIt = reader.ReadBoolean();
                    // Skips three filler bytes so the type byte lands at offset 8.
                    reader.ReadBytes(3);
                  
                    // A destroy packet carries no type or payload. The yield break exits through
                    // both using blocks, which disposes the reader and stream, and skips the final
                    // DoStuff call.
                    if (destroyIt)
                    {
                        RemoveSyncWatcher(index);
                        yield break;
                    }

                    // Packets for an index with no watcher are dropped. This covers a watcher that
                    // was never created, one that was removed, and one whose index has not yet
                    // been remapped by HandlePlayerFireSyncReturn.
                    if (!m_ProjectileSyncInPlay.ContainsKey(index))
                    {
                        yield break;
                    }
                    ProjectileSyncWatcher watcher = m_ProjectileSyncInPlay[index];
                    SyncProjectileDataType type = (SyncProjectileDataType)reader.ReadByte();
                    // Each case reads only its own payload. An unknown type byte reads nothing
                    // more, but the final DoStuff call below still runs for this watcher.
                    switch (type)
                    {
                        case SyncProjectileDataType.Int:
                            int firstInt = reader.ReadInt32();
                            watcher.DoStuffWithInt(firstInt);
                            break;
                        case SyncProjectileDataType.Byte:
                            byte firstByte = reader.ReadByte();
                            watcher.DoStuffWithByte(firstByte);
                            break;
                        case SyncProjectileDataType.ByteBool:
                            byte firstByte2 = reader.ReadByte();
                            bool boolean = reader.ReadBoolean();
                            watcher.DoStuffWithByteBool(firstByte2, boolean);
                            break;
                        case SyncProjectileDataType.Vector3:
                            Vector3 firstVec3 = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                            watcher.DoStuffWithVector3(firstVec3);
                            break;
                        case SyncProjectileDataType.Vector3Vector3:
                            Vector3 firstVec3_1 = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                            Vector3 secondVec3 = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                            watcher.DoStuffWithTwoVector3(firstVec3_1, secondVec3);
                            break;
                        case SyncProjectileDataType.Float:
                            float firstFloat = reader.ReadSingle();
                            watcher.DoStuffWithFloat(firstFloat);
                            break;
                        case SyncProjectileDataType.Bool:
                            // Unlike the ByteBool case, which uses ReadBoolean, this case treats
                            // only the exact value 1 as true. A payload byte of 2 gives false
                            // here, while ReadBoolean would give true.
                            bool first = reader.ReadByte() == 1;
                            watcher.DoStuffWithBool(first);
                            break;
                        case SyncProjectileDataType.RigidBody:
                            // The rigidbody is named by a player byte and a rig byte, not by a
                            // network object id. It is resolved through that player's
                            // NetworkPlayerHandler.
                            byte playerIndex = reader.ReadByte();
                            byte rigIndex = reader.ReadByte();
                            // Find the player object
                            TABGPlayerClient player = FindAlivePlayer(playerIndex);
                            // If the player is not found alive or has no handler, the watcher gets
                            // no rigidbody. The trailing DoStuff call still runs.
                            if (player != null		
							   && player.NetworkPlayerHandler)
                            {		
							   // query their list for that rigidody and sync that shit	
							   Rigidbody rig = player.NetworkPlayerHandler.GetRigidBody(rigIndex);
                                watcher.DoStuffWithRig(rig);
                            }		
							break;
                        case SyncProjectileDataType.RigidBodyVector3:
                            {
                                // Layout is two index bytes followed by three floats, 14 bytes
                                // after the type byte. The vector is read before the player
                                // lookup, so the bytes are consumed even when the player is
                                // missing.
                                byte playerIndex2 = reader.ReadByte();
                                byte rigIndex2 = reader.ReadByte();
                                Vector3 vector = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

                                // Find the player object
                                TABGPlayerClient player2 = FindAlivePlayer(playerIndex2);
                                if (player2 != null && player2.NetworkPlayerHandler)
                                {
                                    // query their list for that rigidody and sync that shit
                                    Rigidbody rig2 = player2.NetworkPlayerHandler.GetRigidBody(rigIndex2);
                                    watcher.DoStuffWithRigAndVector3(rig2, vector);
                                }
                                break;
                            }
                    }
                }
            }
            

            // This way we know that if we got N packet, any packet we missed after this is lost forever
            if (m_ProjectileSyncInPlay.ContainsKey(index))
            {
                m_ProjectileSyncInPlay[index].DoStuff(true, false, true, false);
            }
        }

        /// <summary>
        /// Returns right away. The packet is processed by the coroutine at least one frame later,
        /// so a later event can be handled first.
        /// </summary>
        public void HandleProjectileSyncEvent(EventData data)
        {
            StartCoroutine(IHandleProjectileSyncEvent(data));
        }


        /// <summary>
        /// Payload is two ints: the local sync index a watcher was registered under, then the index
        /// the server assigned to it.
        /// </summary>
        public void HandlePlayerFireSyncReturn(EventData data)
        {
            int oldIndex;
            int newIndex;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    oldIndex = reader.ReadInt32();
                    newIndex = reader.ReadInt32();
                }
            }
            Debug.Log("Localindex: " + oldIndex + " NEw index: " + newIndex);
            // Without a watcher under the old index nothing is re-keyed. Any later sync packets
            // for the new index are then dropped by the projectile sync handler.
            if (!m_ProjectileSyncInPlay.ContainsKey(oldIndex))
            {
                Debug.LogError("Cannot find local sync index thing, index: " + oldIndex);
                return;
            }

            ProjectileSyncWatcher watcher = m_ProjectileSyncInPlay[oldIndex];
            // The watcher is told its new index before the map is re-keyed. Removal comes before
            // the assignment, so when both indices are equal, for example 5 and 5, the watcher
            // ends up stored under 5 again.
            watcher.Init(newIndex, true);
            m_ProjectileSyncInPlay.Remove(oldIndex);
            // The indexer assignment replaces any watcher already stored under the new index
            // instead of adding a second entry.
            m_ProjectileSyncInPlay[newIndex] = watcher;
        }

        /// <summary>
        /// Payload is an int drop index, a count byte, then count entries of three ints each
        /// (unique id, weapon index, quantity). A count of 3 gives 1 + 4 + 36 = 41 bytes.
        /// </summary>
        public void HandleSpellDropOpened(EventData data)
        {
            int index;
            byte count;
            List<WeaponStub> m_weaponStubs = new List<WeaponStub>();
            WorldDrop drop;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    index = reader.ReadInt32();
                    // The drop is looked up before the entries are read because each stub takes
                    // its spawn position from it.
                    drop = m_SpellDropsInPlay[index];
                    count = reader.ReadByte();
                    for (int i = 0; i < count; i++)
                    {
                        int uniqueIdentifier = reader.ReadInt32();
                        int weaponIndex = reader.ReadInt32();
                        int quantity = reader.ReadInt32();
                        // Every stub gets the same GetSpawnPos(0, 0) value.
                        m_weaponStubs.Add(new WeaponStub {Index = weaponIndex, UniqueIdentifier = uniqueIdentifier, Quantity = quantity, SpawnPosition = drop.GetSpawnPos(0, 0)});
                    }
                }
            }
			// The drop is opened before its contents are queued in m_weaponsToSpawn.
			OpenSpellDrop(index);

			// Stubs are keyed by weapon index, not by unique identifier.
			foreach(WeaponStub stub in m_weaponStubs)
			{
                m_weaponsToSpawn.Add(stub.Index, stub);
            }
        }
        /// <summary>
        /// Index must already be registered by SpawnSpellDrop.
        /// </summary>
        void OpenSpellDrop(int index)
        {
            m_SpellDropsInPlay[index].RecieveAndDoOpen();
        }
        /// <summary>
        /// Payload is an int index, three floats for position and a rarity byte cast straight to
        /// Curse.Rarity, 17 bytes in all.
        /// </summary>
        public void HandleSpellDrop(EventData data)
        {
            int index;
            Vector3 pos;
            Curse.Rarity rarity;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    index = reader.ReadInt32();
                    pos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    rarity = (Curse.Rarity) reader.ReadByte();
                }
            }
            SpawnSpellDrop(index, pos, rarity);
        }
        /// <summary>
        /// Creates the drop object, gives it its network index and rarity, and registers it so
        /// HandleSpellDropOpened can find it under the same index.
        /// </summary>
        void SpawnSpellDrop(int index, Vector3 pos, Curse.Rarity rarity)
        {
            Debug.Log("Spawning spell drop: " + index + " Pos: " + pos);
            var drop = Instantiate(m_SpellDrop, pos, Quaternion.identity).FetchComponent<WorldDrop>();
            drop.InitIndex(index, this);
            drop.Init(rarity);
            m_SpellDropsInPlay.Add(index, drop);
        }
        /// <summary>
        /// Applies a curse to a living player. The player record is updated first and the player's
        /// handler second, then a line is posted to the global feed.
        /// </summary>
        void HandleAddCurse(byte cursedPlayer, byte curseID)
        {
            TABGPlayerClient player = FindAlivePlayer(cursedPlayer);
            if (player == null) return;
            byte curseIDLocal = curseID;
            // Byte.MaxValue means no curse. It is rejected before the database lookup.
            if (curseIDLocal == Byte.MaxValue) return;

            Curse curse = m_CurseDatabase.GetCurseDataEntry(curseIDLocal).curse;

            Debug.Log("Adding curse: " + curse.curseName + " To player: " + player.PlayerName);
            player.AddCurse(curseIDLocal);

            if (player.NetworkPlayerHandler != null)
            {
                player.NetworkPlayerHandler.AddCurse(curseIDLocal, true);
            }

            m_OnGlobalFeedAction?.Invoke(player.PlayerName + " RECIEVED THE CURSE OF: " + curse.curseName);
        }

        /// <summary>
        /// Mirror of HandleAddCurse. Note that the player record gets the curse id while the
        /// handler gets the resolved Curse object.
        /// </summary>
        void HandleRemoveCurse(byte cleansedPlayer, byte curseToCleanse)
        {
            TABGPlayerClient player = FindAlivePlayer(cleansedPlayer);
            if (player == null) return;
            byte curseIDLocal = curseToCleanse;
            // Same Byte.MaxValue no-curse value as in HandleAddCurse.
            if (curseIDLocal == Byte.MaxValue) return;

            Curse curse = m_CurseDatabase.GetCurseDataEntry(curseIDLocal).curse;

            Debug.Log("Cleansing curse: " + curse.curseName + " To player: " + player.PlayerName);
            player.RemoveCurse(curseIDLocal);

            if (player.NetworkPlayerHandler != null)
            {
                player.NetworkPlayerHandler.RemoveCurse(curse);
            }
            m_OnGlobalFeedAction?.Invoke(player.PlayerName + " WAS CLEANSED OF: " + curse.curseName);

        }

        /// <summary>
        /// Each of the three ints is a loot database index, with -1 for an empty slot.
        /// </summary>
        void HandleAddBlessing(byte blessedPlayer, int b1, int b2, int b3)
        {
            var player = FindAlivePlayer(blessedPlayer);
            if (player == null) return;

            Curse blessing1 = null;
            Curse blessing2 = null;
            Curse blessing3 = null;

            // For any non -1 slot, the blessing is the currentBlessing of the BlessingPickup on
            // that loot entry's prefab. Empty slots stay null.
            if (b1 != -1)
                blessing1 = m_LootDatabase.GetDataEntry(b1).prefab.GetComponent<BlessingPickup>()
                    .currentBlessing;

            if (b2 != -1)
                blessing2 = m_LootDatabase.GetDataEntry(b2).prefab.GetComponent<BlessingPickup>()
                    .currentBlessing;

            if (b3 != -1)
                blessing3 = m_LootDatabase.GetDataEntry(b3).prefab.GetComponent<BlessingPickup>()
                    .currentBlessing;

            // The player record stores the raw loot indices, while the handler below gets the
            // resolved Curse objects, including nulls for empty slots.
            player.ReplaceBlessings(b1,b2,b3);
            
            if (player.NetworkPlayerHandler != null)
            {
                player.NetworkPlayerHandler.ReplaceBlessings(blessing1, blessing2, blessing3);
            }
        }

        public void HandleTakeDamageEvent(EventData data)
        {
			
        }

        /// <summary>
        /// Payload is a count byte followed by that many 5-byte entries (player byte, int money).
        /// Three players give 1 + 15 = 16 bytes.
        /// </summary>
        public void HandleMoneyChanged(EventData data)
        {
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // not sure y i hvae to send this but w/e
                    byte numPlayers = reader.ReadByte();
                    for (int i = 0; i < numPlayers; i++)
                    {
                        byte index = reader.ReadByte();
                        int money = reader.ReadInt32();

                        // Only the local player's entry reaches GM_Money. Entries for other
                        // players are read and logged but otherwise ignored.
                        if (index == LocalPlayer.PlayerIndex)
                        {
                            GM_Money gm_money = GM_Money.instance;
                            if (gm_money) gm_money.MoneyChanged(money);
                        }
                        Debug.Log("PLayer: " + index + "Money: " + money);
                    }
                }
            }
        }

        /// <summary>
        /// Payload is a team count byte. Each team then has a length byte followed by that many
        /// one-byte booleans.
        /// </summary>
        public void HandleScoresChanged(EventData data)
        {
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    int teams = reader.ReadByte();
                    List<bool[]> scoreChart = new List<bool[]>();
                    for (int i = 0; i < teams; i++)
                    {
                       bool[] array = new bool[reader.ReadByte()];
                       
                       for (int a = 0; a < array.Length; a++)
                        {
                            array[a] = reader.ReadBoolean();
                        }

                       scoreChart.Add(array);
                    }

                    // Only the first two team arrays are passed to SetPoints. Extra teams are read
                    // but not used.
                    GM_PointCounter.instance?.SetPoints(scoreChart[0], scoreChart[1]);
                }
            }
        }

        /// <summary>
        /// Payload is three floats for position, then an item index and a network index, 20 bytes.
        /// The spawned quantity is fixed at 1.
        /// </summary>
        public void HandleLootDrop(EventData data)
        {
            Vector3 pos;
            int index;
            int networkIndex;
            int quant = 1;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    pos.x = reader.ReadSingle();
                    pos.y = reader.ReadSingle();
                    pos.z = reader.ReadSingle();
                    index = reader.ReadInt32();
                    networkIndex = reader.ReadInt32();
                }
            }

            SpawnItem(index, networkIndex, quant, pos);
        }

        /// <summary>
        /// Payload is a player byte, three position floats and an int network index, 17 bytes in
        /// all.
        /// </summary>
        public void HandleSoulDrop(EventData data)
        {
            byte playerIndex;
            // The item type is fixed as SOUL_ITEM_INDEX. The initial value of index is overwritten
            // by the network index read from the packet.
            int index = SOUL_ITEM_INDEX, quant = 1;
            Vector3 pos;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    playerIndex = reader.ReadByte();
                    pos.x = reader.ReadSingle();
                    pos.y = reader.ReadSingle();
                    pos.z = reader.ReadSingle();
                    index = reader.ReadInt32();
                }
            }

            FindDeadPlayer(playerIndex);
            // Unlike HandleLootDrop, the item type comes from the constant and the packet's int is
            // used as the network index. The same value keys the trajectory and the soul map.
            GameObject spawnItem = SpawnItem(SOUL_ITEM_INDEX, index, quant, pos);
            DoTrejectoryForLootItem(spawnItem, index);
            AddSoul(index, playerIndex);
        }

        /// <summary>
        /// Two-byte payload (player, curse id), forwarded to HandleRemoveCurse with its alive check
        /// and no-curse check.
        /// </summary>
        public void HandleCurseCleansed(EventData data)
        {
            byte cursed;
            byte curse;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    cursed = reader.ReadByte();
                    curse = reader.ReadByte();
                }
            }

            HandleRemoveCurse(cursed, curse);
        }

        /// <summary>
        /// Payload is a player byte followed by three int loot indices, 13 bytes.
        /// </summary>
        public void HandleBlessingRecieved(EventData data)
        {
            byte winner;
            int b1, b2, b3;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    winner = reader.ReadByte();
                    b1 = reader.ReadInt32();
                    b2 = reader.ReadInt32();
                    b3 = reader.ReadInt32();
                }
            }
            HandleAddBlessing(winner, b1, b2, b3);
        }

        /// <summary>
        /// The read order is player, name, chaos, then sentence, adjective and animal. Chaos is
        /// read second but passed last to the handler.
        /// </summary>
        public void HandleCatchPhrase(EventData data)
        {
            byte playerIndex;
            int name, sentence, adjective, animal;
            float chaos;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    playerIndex = reader.ReadByte();
                    name = reader.ReadInt32();
                    chaos = reader.ReadSingle();

                    sentence = reader.ReadInt32();
                    adjective = reader.ReadInt32();
                    animal = reader.ReadInt32();
                }
            }
            var player = FindAlivePlayer(playerIndex);
            if (player == null) return;

            Debug.Log(
                "Recieveing CatchPhrase: " + player.PlayerName + " : " + sentence + ": " + adjective + " : " + animal);
            player.NetworkPlayerHandler?.HandleCatchPhrase(name, sentence, adjective, animal, chaos);
        }

        /// <summary>
        /// Records which player a soul's network index belongs to. A duplicate index is logged and
        /// the first owner is kept.
        /// </summary>
        void AddSoul(int index, byte player)
        {
            if (m_SoulsInPlay.ContainsKey(index))
            {
                Debug.Log("Soul: " + index + " Is Already In Play!?");
                return;
            }
            m_SoulsInPlay.Add(index, player);
        }

        /// <summary>
        /// Two layouts follow the player and effect bytes. Misc carries a second player byte, an
        /// effect type byte and two floats (12 bytes in all). Any other effect carries one float
        /// value (6 bytes in all).
        /// </summary>
        public void HandlePlayerEffect(EventData data)
        {
            WeaponEffect effect;
            float value = 0;
            byte player;
            byte miscPlayer = 0;
            byte playerEffectType = 0;
            float appearDist = 0;
            float time = 0;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    player = reader.ReadByte();
                    effect = (WeaponEffect) reader.ReadByte();
                    if (effect == WeaponEffect.Misc)
                    {
                        miscPlayer = reader.ReadByte();
                        playerEffectType = reader.ReadByte();
                        appearDist = reader.ReadSingle();
                        time = reader.ReadSingle();
                    }
                    else
                    {
                        value = reader.ReadSingle();
                    }
                }
            }
            TABGPlayerClient player1 = FindAlivePlayer(player);
            if (player1 == null)
            {
                Debug.LogError("Cant find player getting effect: " + player);
                return;
            }

            NetworkPlayer player2 = player1.NetworkPlayerHandler;

            if (player2 != null)
            {
                if (effect == WeaponEffect.Misc)
                {
                    // The second player is looked up but not checked, so AddMiscEffect can receive
                    // null if that player is not alive.
                    var misc = FindAlivePlayer(miscPlayer);
                    player2.AddMiscEffect((PlayerEffectType) playerEffectType, appearDist, time, misc);
                }
                else
                    player2.AddEffect(effect, value, Vector3.up);
            }
        }

        /// <summary>
        /// Reads the two-byte payload directly from the array with no reader: byte 0 is the player
        /// index and byte 1 the state.
        /// </summary>
        public void HandlePlayerStateChanged(EventData data)
        {
            byte[] array = (byte[])data.Parameters[DataParameterCode];
            byte playerIndex = array[0];
            TABGPlayerState state = (TABGPlayerState) array[1];
            TABGPlayerClient player = FindAlivePlayer(playerIndex);
            if (player == null)
            {
                Debug.LogError("Cant find player with index: " + playerIndex);
                return;
            }
            // The player record gets the new state. The handler is then told to refresh and is not
            // passed the state.
            player.UpdatePlayerState(state);

            if (player.NetworkPlayerHandler != null)
            {
                player.NetworkPlayerHandler.UpdatePlayerState();
            }
        }

        public void HandlePlayerGearChange(EventData data)
        {
            // Gear events that arrive before initialisation are dropped, not queued.
            if (!m_Inited) return;
            byte playerIndex;
            int count;
            int[] gearShite;

            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    playerIndex = reader.ReadByte();
                    // The local player's own gear echo is ignored. Returning here disposes the
                    // reader and stream through the using blocks.
                    if (playerIndex == LocalPlayer.PlayerIndex) return;
                    count = reader.ReadInt32();
                    // The count must fit in the bytes left. With a 25-byte payload, 5 bytes have
                    // been read, so 20 remain and at most 5 ints fit. A count of 6 or a negative
                    // count is rejected before any array is allocated.
                    if (count < 0 || count > (stream.Length - stream.Position) / sizeof(int))
                    {
                        Debug.LogError("Invalid gear count for player: " + playerIndex + " Count: " + count);
                        return;
                    }
                    gearShite = new int[count];
                    for (int i = 0; i < count; i++)
                    {
                        gearShite[i] = reader.ReadInt32();
                    }
                }
            }

            TABGPlayerClient player = FindAlivePlayer(playerIndex);
            if (player == null)
            {
                Debug.LogError("Cant fin dplayer changing gear: " + playerIndex);
                return;
            }

            if (player.NetworkPlayerHandler)
            {
                player.NetworkPlayerHandler.ChangeGear(gearShite);
            }
        }

        /// <summary>
        /// Payload is a player byte and three floats for the landing point. It is passed to the
        /// player's Skydiving component if the player object has one.
        /// </summary>
        public void HandlePlayerLand(EventData data)
        {
            byte playerIndex;
            Vector3 point;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    playerIndex = reader.ReadByte();
                    point.x = reader.ReadSingle();
                    point.y = reader.ReadSingle();
                    point.z = reader.ReadSingle();
                }
            }

            var player = FindAlivePlayer(playerIndex);
            if (player != null)
            {
                GameObject networkPlayerObject = player.PlayerObject;
                if (networkPlayerObject)
                {
                    var skydive = networkPlayerObject.GetComponent<Skydiving>();
                    if (skydive)
                    {
                        skydive.NetworkLand(point);
                    }
                }
            }
        }

        /// <summary>
        /// Payload is a single float of plane progress. It is ignored if no plane has been spawned.
        /// </summary>
        public void HandlePlaneUpdate(EventData data)
        {
            float overtime;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    overtime = reader.ReadSingle();
                }
            }

            if (m_SpawnedPlane != null)
            {
                m_SpawnedPlane.SyncProgress(overtime);
            }
        }

        /// <summary>
        /// Writes the local player's index into a one-byte buffer and sends it to the server as a
        /// NewHitEvent with sub-op code 192.
        /// </summary>
        public void KillLocalPlayer()
        {
            byte[] value = new byte[1];
            using (MemoryStream stream = new MemoryStream(value))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(LocalPlayer.PlayerIndex);
                }
            }
            Dictionary<byte, object> ol = new Dictionary<byte, object>
            {
                {ParameterCode.Data, value},
                {ParameterCode.SubOpCode, (byte)192}
            };
            SendMessageToServer(OperationCode.NewHitEvent, ol, true);
        }

        /// <summary>
        /// The first byte picks the mode: 1 carries a state byte, a position and a radius (18 bytes
        /// in all), 0 carries only a radius, and 2 has no payload and starts the ring moving. Any
        /// other value does nothing.
        /// </summary>
        public void HandleRingUpdate(EventData data)
        {
            if (!m_Inited) return;
            byte b;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    b = reader.ReadByte();
                    if (b == 1)
                    {
                        byte state = reader.ReadByte();
                        Vector3 newPos = new Vector3(0,0);
                        newPos.x = reader.ReadSingle();
                        newPos.y = reader.ReadSingle();
                        newPos.z = reader.ReadSingle();
                        float newRadius = reader.ReadSingle();
                        GiveRingNewState(state, newPos, newRadius);
                    }
                    else if (b == 0)
                    {
                        float newRadius = reader.ReadSingle();
                        SyncRing(newRadius);
                    }
                    else if (b == 2)
                    {
                        m_SpawnedRing.StartMoving();
                    }
                }
            }
        }

        /// <summary>
        /// Byte.MaxValue means the server has no player to spectate. The spectator screen is shown
        /// and no target is assigned.
        /// </summary>
        public void HandleSpectatorForce(EventData data)
        {
            byte playerIndex;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    playerIndex = reader.ReadByte();
                }
            }

            if (playerIndex == Byte.MaxValue)
            {
                Debug.Log("No player to spectate, wating!");
                EnableSpectatorScreen();
                return;
            }

            TABGPlayerClient player = FindAlivePlayer(playerIndex);
            if (player == null)
            {
                Debug.LogError("Cant find player to spectate with index: " + playerIndex);
                return;
            }
            Debug.Log("Forcing to spectate: " + playerIndex);
            AssignNewSpectator(player);
        }

        /// <summary>
        /// Payload is a count byte and then one record per gravestone: a player byte, three floats,
        /// an int name byte length, the name bytes and a gold byte.
        /// </summary>
        public void HandleGraveStoneSpawned(EventData data)
        {
            TABGPlayerClient player;
            byte playerIndex;
            byte count;
            byte goldFound;
            Vector3 targetPos;
            int nameLength;
            byte[] nameArray;
            using (var stream = new MemoryStream((byte[])data.Parameters[DataParameterCode]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    count = reader.ReadByte();
                    for (int i = 0; i < count; i++)
                    {
                        playerIndex = reader.ReadByte();
                        targetPos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                        nameLength = reader.ReadInt32();
                        // The name length is checked against the bytes left. A bad length stops
                        // all remaining records, but gravestones already spawned in this loop
                        // stay.
                        if (nameLength < 0 || nameLength > stream.Length - stream.Position)
                        {
                            Debug.LogError("Invalid gravestone name length: " + nameLength);
                            return;
                        }
                        nameArray = reader.ReadBytes(nameLength);
                        goldFound = reader.ReadByte();
                        player = FindPlayer(playerIndex);
                        if (player == null)
                        {
                            Debug.LogError("Cant find player when spawning ghravestone: " + playerIndex);
                            // Skipping is possible because the whole record, including the gold
                            // byte, has already been read, so the next record starts at the right
                            // offset.
                            continue;
                        }
                        // The name bytes are decoded as UTF-16 little-endian through
                        // Encoding.Unicode, so nameLength counts bytes and a 4-character name
                        // takes 8.
                        SpawnGraveStone(player.PlayerName, targetPos, System.Text.Encoding.Unicode.GetString(nameArray), goldFound);
                    }
                }
            }
        }

        /// <summary>
        /// Layout is a player byte, an event id byte, then an opaque packet that is passed on
        /// unparsed.
        /// </summary>
        public void HandleNetworkPlayerTransmittedPackage(EventData data)
        {
            byte[] array = (byte[])data.Parameters[DataParameterCode];
            byte playerIndex = array[0];
            TABGPlayerClient player = FindAlivePlayer(playerIndex);
            if (player == null)
            {
                Debug.LogError("Cant find player!");
                return;
            }
            if (player.NetworkPlayerHandler != null)
            {
                // The packet is everything after the two header bytes, so a 10-byte array yields
                // an 8-byte packet. A 2-byte array yields an empty packet, which is still
                // delivered.
                byte[] packet = new byte[array.Length - 2];
                if (packet.Length > 0)
                {
                    Array.Copy(array, 2, packet, 0, packet.Length);
                }
                byte eventID = array[1];
                player.NetworkPlayerHandler.RecieveTransmittedPackage(eventID, packet);
            }
        }
    }
}
