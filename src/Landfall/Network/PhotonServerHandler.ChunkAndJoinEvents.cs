/*
 * Decodes Photon event payloads on the client and applies them to the game world. The events
 * covered are chunk entry and exit, one player entering or leaving the local chunk, loot handed to
 * the local player, chat, revive progress, weapon changes, game info and the join handshake. Each
 * event handler takes the byte array stored under ClientActions.SwedishDataKey and reads it either
 * by index or field by field with a BinaryReader, so the read order is the packet layout and must
 * match the sender exactly. Handlers share the pending-loot dictionary m_weaponsToSpawn, the car
 * list m_Cars and the m_Inited flag, which HandlePlayerJoin sets at the end of the local handshake
 * and several handlers check first. Gear counts and the weapon-change attachment count go through
 * ReadBoundedCount, and equipment for newly shown remote players is applied two frames later
 * through the WaitFramesThen coroutine.
 */
#pragma warning disable 0618
namespace Landfall.Network
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using ExitGames.Client.Photon;
    using ExitGames.Client.Photon.LoadBalancing;

    using UnityEngine;

    using Landfall;
    using System.IO.Compression;

    //Handles all of the Server Operations (Photon)
    public partial class PhotonServerHandler : MonoBehaviour
    {
        #region Private Methods


        //Handles packets that contain chunk data
        public void HandleChunkEntry(EventData data)
        {
            //The player index matches the local player index then we should update our data
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                // The payload layout is a header of local index (byte), player count (byte), loot
                // count (UInt16) and vehicle count (UInt16), then every player block, then every
                // loot record, then every vehicle record; BinaryReader reads the multi-byte values
                // little-endian.
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    //Get the local player index
                    byte localPlayerIndex = reader.ReadByte();

                    // The chunk packet is addressed to one player, so when the leading byte is not
                    // our index the rest of the payload is left unread and nothing changes.
                    if (LocalPlayer.PlayerIndex != localPlayerIndex) return;

                    //get the remote player count in this chunk
                    byte playerCount = reader.ReadByte();
                    // The loot and vehicle counts sit in the header, but their records only start
                    // after all playerCount player blocks have been consumed.
                    ushort lootCount = reader.ReadUInt16();
                    ushort vehicleCount = reader.ReadUInt16();

                    Debug.Log($"HANDLE CHUNK ENTRY: Receiving loot count: {lootCount} : {Time.frameCount}");
                    
                    //Loop through each player
                    for (int i = 0; i < playerCount; i++)
                    {
                        //make sure the player we should be receiving is not the local Player (this how many data blocks we have)
                        byte playerIndex = reader.ReadByte();

                        TABGPlayerState state = (TABGPlayerState)reader.ReadByte();

                        //Get the weapon type they are holding
                        int weaponType = reader.ReadInt32();

                        //Get the current health of the player entering
                        float health = reader.ReadSingle();

                        //Is this player in the car
                        bool drivingCar = reader.ReadBoolean();
                        bool inSkydive = reader.ReadBoolean();

                        // The gear count is an Int32 checked against the bytes left at four bytes
                        // per index, so a corrupt count throws EndOfStreamException instead of
                        // allocating a huge array.
                        int gearCount = ReadBoundedCount(reader, sizeof(int));

                        //Create an array of the appropriate size and fill it with the gear indices
                        int[] gearIndices = new int[gearCount];
                        for (int j = 0; j < gearCount; j++)
                            gearIndices[j] = reader.ReadInt32();

                        //Get the equipped weapons
                        int[] equipment = new int[4];

                        // Equipment is always four Int32 values; slots 0 to 2 become the first
                        // three ChangeWeapons arguments and slot 3 is narrowed to a byte for the
                        // fifth argument.
                        for (int j = 0; j < equipment.Length; j++)
                            equipment[j] = reader.ReadInt32();
                        
                        // The attachment count is a single byte (0 to 255) and is not passed
                        // through ReadBoundedCount; a short payload makes ReadInt32 throw
                        // EndOfStreamException instead.
                        byte attCount = reader.ReadByte();

                        int[] att = new int[attCount];

                        for (int j = 0; j < attCount; j++)
                            att[j] = reader.ReadInt32();

                        //Make sure we are not spawning the local player
                        if (playerIndex == LocalPlayer.PlayerIndex)
                        {
                            // The whole block for this index has already been read before this
                            // check, which keeps the reader aligned with the next player block
                            // even when the block is skipped.
                            Debug.LogError("ChunkEntry, gets myself!?");
                            continue;
                        }

                        //Find the player
                        TABGPlayerClient player = FindAlivePlayer(playerIndex);

                        //If the player is null then they might be dead/not spawned
                        if (player == null) continue;

                        // Weapon type, gear and health are stored on the client record first; only
                        // a player whose PlayerObject is null is respawned, at the stored
                        // PlayerPosition with the received health.
                        player.ChangeWeaponType(weaponType);
                        player.AssignGearData(gearIndices);
                        player.UpdateHealth(health);
                        if (player.PlayerObject == null) // Dead
                            RespawnPlayer(player, health, player.PlayerPosition, playerIndex);

                            // This runs for every player found, not only respawned ones; only the
                            // RespawnPlayer call above depends on the null check.
                            player.UpdatePlayerState(state);
                            // equipment, att and inSkydive are declared inside the loop, so each
                            // scheduled lambda keeps the values of its own player block.
                            TABGPlayerClient tempPlayerForDelegate = player;
                            // Weapons and the skydive effect are applied two frames later; by then
                            // the handler may be gone, so the lambda returns early when
                            // NetworkPlayerHandler is null.
                            StartCoroutine(WaitFramesThen(2, () =>
                            {
                                if(tempPlayerForDelegate.NetworkPlayerHandler == null) 
                                    return;
                                //Update their weapons
                                tempPlayerForDelegate.NetworkPlayerHandler.ChangeWeapons(equipment[0], equipment[1], equipment[2], -1, (byte)equipment[3], att);

                                if (inSkydive)
                                {
                                    // The skydive effect is added through AddEffect with a zero
                                    // strength value and a zero vector, only when the block's
                                    // skydive flag was set.
                                    tempPlayerForDelegate.NetworkPlayerHandler.AddEffect(WeaponEffect.Skydiving, 0, Vector3.zero);
                                }
                            }));
                       
                        // For a player flagged as driving, health is set to 0 around a WasDamaged
                        // call at the origin and then restored, so WasDamaged runs while the
                        // record shows zero health.
                        if (drivingCar)
                        {
                            player.UpdateHealth(0f);
                            player.NetworkPlayerHandler.WasDamaged(new Vector3());
                            player.UpdateHealth(health);
                        }
                        // Every player's car link is cleared here; the vehicle records read later
                        // reattach occupants to their seats, so vehicles must be handled after
                        // players.
                        player.UpdateDrivingState(false, null);

                    }

                    Debug.Log($"CHUNK ENTRY COMMAND: Finished Receiving Players {playerCount} : {Time.frameCount}");
                    // Each loot record is 24 bytes: index, item identifier and quantity as Int32,
                    // then the spawn position as three floats.
                    for (int i = 0; i < lootCount; i++)
                    {
                        int lootIndex = reader.ReadInt32();
                        int itemIdentifier = reader.ReadInt32();
                        int itemQuantity = reader.ReadInt32();
                        
                        Vector3 spawnPosition;
                        spawnPosition.x = reader.ReadSingle();
                        spawnPosition.y = reader.ReadSingle();
                        spawnPosition.z = reader.ReadSingle();
                        
                        // A loot index already queued keeps its first stub, but its record was
                        // still read so the stream stays aligned.
                        if (!m_weaponsToSpawn.ContainsKey(lootIndex))
                        {
                            // Loot is only queued here as a WeaponStub; HandleChunkExit removes
                            // these stubs again by the same index.
                            m_weaponsToSpawn.Add(lootIndex, new WeaponStub()
                            {
                                Index = lootIndex,
                                UniqueIdentifier = itemIdentifier,
                                Quantity = itemQuantity,
                                SpawnPosition = spawnPosition,
                            });

                        }
                    }
                    Debug.Log($"CHUNK ENTRY COMMAND: Finished Receiving Loot {lootCount} : {Time.frameCount}");
                    // Each vehicle record holds type (Int32), health (float), position (three
                    // floats), a rotation length byte with optional extra bytes, and then one
                    // occupant byte per seat of the spawned car.
                    for (int i = 0; i < vehicleCount; i++)
                    {
                        int typeOfVehicle = reader.ReadInt32();
                        float vehicleHealth = reader.ReadSingle();
                        Vector3 position;
                        position.x = reader.ReadSingle();
                        position.y = reader.ReadSingle();
                        position.z = reader.ReadSingle();
                        Quaternion rotation;
                        // The length byte decides how much follows: a value of 4 or more builds
                        // the rotation from that byte alone, while a value below 4 (for example 2)
                        // is followed by exactly six more bytes that are read and passed in.
                        var quatReadLength = reader.ReadByte();
                        if (quatReadLength >= 4)
                            rotation = NetworkOptimizationHelper.ConstructQuaternion(quatReadLength);
                        else
                        {
                            var quaterion = reader.ReadBytes(6);
                            rotation = NetworkOptimizationHelper.ConstructQuaternion(quatReadLength, quaterion);
                        }
                        
                        
                        // The car is spawned before its occupants are read because the number of
                        // occupant bytes equals c.NumberOfSeats, so the sender must write one byte
                        // per seat of this car type.
                        TABGCarClient c = RespawnVisualCar(typeOfVehicle, position, rotation, vehicleHealth);
                        bool sittingInDriverSeat = false;

                        for (int j = 0; j < c.NumberOfSeats; j++)
                        {
                            // 255 marks an empty seat.
                            byte occupant = reader.ReadByte();
                            
                            //No one is sitting in this seat
                            if (occupant == 255)
                                continue;

                            //If the occupant is the local player, we do not need to process this
                            if (occupant == LocalPlayer.PlayerIndex)
                            {
                                // The local player is not re-seated here, but a local driver still
                                // counts so the car is not frozen below.
                                if (c.GetSeat(j).DriverSeat)
                                    sittingInDriverSeat = true;
                                continue;
                            }

                            TABGPlayerClient player = FindAlivePlayer(occupant);

                            //Somethings gone wrong, this is an invalid Player
                            if (player == null)
                            {
                                // An unknown occupant is logged and skipped, and the remaining
                                // seats of this car are still processed.
                                Debug.LogError("Cant find player inside car: " + c.CarIndex);
                                continue;
                            }

                            //Respawn the player if they are dead
                            if (player.PlayerObject == null)
                                RespawnPlayer(player, player.Health, c.CarReference.mainRig.position, player.PlayerIndex);

                            //Put them in the correct seat
                            TABGClientSeat seat = c.GetSeat(j);

                            // A remote player in the driver seat also prevents the freeze below.
                            if (seat.DriverSeat)
                                sittingInDriverSeat = true;

                            // The client record is linked to the car before the seat action,
                            // replacing the cleared state set in the player loop above.
                            player.UpdateDrivingState(seat.DriverSeat, c);

                            Seat playerSeat = seat.SeatReference;

                            // Seating passes the car main rig's current position and rotation
                            // along with the seat and the GetIn action.
                            player.NetworkPlayerHandler.Sit(playerSeat, SeatAction.GetIn, c.CarReference.mainRig.position, c.CarReference.mainRig.rotation);
                        }

                        // A car with nobody in a driver seat, local or remote, is frozen.
                        if (!sittingInDriverSeat)
                            c.CarReference.Freeze();
                    }
                    
                    Debug.Log($"CHUNK ENTRY COMMAND: Finished Receiving Cars {vehicleCount} : {Time.frameCount}");
                }
            }

            // Reached only after both readers are disposed; a packet for another player returns
            // earlier and skips this log.
            Debug.Log($"CHUNK ENTRY COMMAND: FINISHED! : {Time.frameCount}");
        }

        //Handles receiving the needed metadata for a player that has joined the game already (intial connection)
        public void HandlePlayerLootRecieved(EventData data)
        {
            // The payload is a UInt16 loot count followed by records of loot index and quantity
            // (two Int32 values each), then one trailing Int32.
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    var lootCount = reader.ReadUInt16();
                    for (int i = 0; i < lootCount; i++)
                    {
                        var lootIndex = reader.ReadInt32();
                        var itemQuantity = reader.ReadInt32();
                        // The loot index selects the database entry whose prefab is instantiated,
                        // so an index unknown to m_LootDatabase fails here.
                        var lootTable = m_LootDatabase.GetDataEntry(lootIndex);
                        var gun = Instantiate(lootTable.prefab);
                        var pickup = gun.GetComponent<Pickup>();
                        // The received quantity is written onto the new Pickup before it is handed
                        // to the local player.
                        pickup.m_quanitity = itemQuantity;
                        // Each instantiated pickup goes to the local player's handler with 0 as
                        // the second argument.
                        LocalPlayer.NetworkPlayerHandler.PickupWeapon(pickup, 0);
                    }
                    // The trailing Int32 is read and discarded.
                    reader.ReadInt32();
                }
            }
        }
        
        /// <summary>
        /// The chat payload is the sender's index byte, a length byte and that many bytes of UTF-16
        /// text.
        /// </summary>
        public void HandleChatMessageRecieved(EventData data)
        {
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    byte playerID = reader.ReadByte();
                    byte messageLength = reader.ReadByte();
                    // The length counts bytes, not characters: Encoding.Unicode uses two bytes per
                    // basic character, so a length of 10 yields 5 characters and the 255-byte
                    // limit allows at most 127 of them.
                    string message = System.Text.Encoding.Unicode.GetString(reader.ReadBytes(messageLength));
                    // The sender must be in the alive list; otherwise the message is logged and
                    // dropped.
                    TABGPlayerClient client = FindAlivePlayer(playerID);
                    if (client == null)
                    {
                        Debug.LogError("Player: " + playerID + " Is trying to chat but is null");
                        return;
                    }

                    NetworkPlayer player = client.NetworkPlayerHandler;

                    if (player != null)
                    {
                        player.ShowChatMessage(message);
                        // The chat event fires only when the sender has a NetworkPlayer handler,
                        // after the message has been shown on that player.
                        m_OnChatMessageRecieved?.Invoke(client, message);
                    }
                }
            }

        }
        
        //Handles packets that reflect a players status getting revived
        public void HandleReviveState(EventData data)
        {
            // Revive packets are ignored until the join handshake has set m_Inited.
            if (!m_Inited) return;

            //Deconstruct the data packet revived player, reviver, and revive state
            byte[] encodedData = (byte[])data.Parameters[ClientActions.SwedishDataKey];

            // The array is read by position: [0] revive state, [1] revived player, [2] reviver,
            // and [3] the revive time, which only the Start case reads.
            ReviveState state = (ReviveState)encodedData[0];

            //Revived Player
            byte revivedPlayer = encodedData[1];

            //Reviver Player
            byte reviverPlayer = encodedData[2];

            //Find the Revived player in the players list
            TABGPlayerClient revived = FindAlivePlayer(revivedPlayer);

            // The revived player is looked up once before the switch; Stop and Finished log and
            // stop when it is missing.
            switch (state)
            {
                // For Start, the local reviver check wins over the local revived check, and any
                // other client shows the revive on the remote revived player.
                case ReviveState.Start:

                    //Retreive the time to revive the player
                    byte time = encodedData[3];

                    //Are we the Reviver
                    if (reviverPlayer == LocalPlayer.PlayerIndex)
                    {
                        //Lock player while revive is in progress
                        LocalPlayer.NetworkPlayerHandler.StartReviving(revived, time);
                    }
                    //Are we the Revived player
                    else if (revivedPlayer == LocalPlayer.PlayerIndex)
                    {
                        //Lock player while revive is in progress
                        LocalPlayer.NetworkPlayerHandler.StartBeingRevived(time);
                    }
                    else
                    {
                        if (revived == null)
                        {
                            Debug.LogError("Cant find revived player!");
                            break;
                        }

                        // A third-party client only animates the revived player; the reviver's own
                        // state is not changed here.
                        revived.NetworkPlayerHandler.StartBeingRevived(time);
                    }

                    break;

                case ReviveState.Stop:
                    if (revived == null)
                    {
                        Debug.LogError("Cant find revived player!");
                        break;
                    }

                    // When the local player is the reviver, StopBeingRevived is not called on the
                    // revived player.
                    if (reviverPlayer != LocalPlayer.PlayerIndex)
                        revived.NetworkPlayerHandler.StopBeingRevived();
                    break;

                case ReviveState.Finished:
                    if (revived == null)
                    {
                        Debug.LogError("Cant find revived player!");
                        break;
                    }

                    // The client record is revived first; then the local reviver finishes its
                    // revive, or the revived player's handler plays GetRevived.
                    revived.Revive();

                    if (reviverPlayer == LocalPlayer.PlayerIndex)
                    {
                        LocalPlayer.NetworkPlayerHandler.FinishedReviving(revived);
                    }
                    else
                    {
                        revived.NetworkPlayerHandler.GetRevived();
                    }

                    break;
            }
        }

        //Handles packets that display a player entering our chunk
        public void HandlePlayerEnteredChunk(EventData data)
        {
            // The player block matches HandleChunkEntry's, followed by three blessing Int32
            // values, a driving-state byte and, when driving, a car index and one occupant byte
            // per seat.
            if (!m_Inited) return;
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    //Get the Player index
                    byte playerIndex = reader.ReadByte();

                    // Our own entry ends processing before anything past the index is read.
                    if (playerIndex == LocalPlayer.PlayerIndex)
                        return;

                    TABGPlayerState state = (TABGPlayerState)reader.ReadByte();
                    
                    int weaponType = reader.ReadInt32();
                    
                    //Retreive the players health
                    float health = reader.ReadSingle();;

                    bool drivingCar = reader.ReadBoolean();
                    bool inSkydive = reader.ReadBoolean();

                    // The gear count is checked against the remaining bytes at four bytes per
                    // index before the array is allocated.
                    int gearCount = ReadBoundedCount(reader, sizeof(int));

                    //Create an array of the appropriate size and fill it with the gear indices
                    int[] gearIndices = new int[gearCount];
                    for (int i = 0; i < gearCount; i++)
                        gearIndices[i] = reader.ReadInt32();

                    //Get the equipped weapons
                    int[] equipment = new int[4];

                    for (int i = 0; i < equipment.Length; i++)
                        equipment[i] = reader.ReadInt32();
                    
                    // As in HandleChunkEntry, the attachment count is one byte and each attachment
                    // is an Int32.
                    byte attCount = reader.ReadByte();

                    int[] att = new int[attCount];

                    for (int i = 0; i < attCount; i++)
                        att[i] = reader.ReadInt32();

                    var blessingIndex = reader.ReadInt32();
                    var blessing1 = reader.ReadInt32();
                    var blessing2 = reader.ReadInt32();
                    // The blessing is applied before the player lookup, so it is handled even when
                    // the player is not in the alive list.
                    HandleAddBlessing(playerIndex, blessingIndex, blessing1, blessing2);
                    
                    //Find the player
                    TABGPlayerClient player = FindAlivePlayer(playerIndex);

                    //If the player is null then they might be dead/not spawned
                    if (player == null) return;

                    // Weapon type, gear and health are stored before the respawn check, so a
                    // respawned player starts with the received health.
                    player.ChangeWeaponType(weaponType);
                    player.AssignGearData(gearIndices);
                    player.UpdateHealth(health);
                    if (player.PlayerObject == null)
                        RespawnPlayer(player, health, player.PlayerPosition, playerIndex);

                    // The player state is set right away, while weapons wait two frames in the
                    // coroutine below.
                    player.UpdatePlayerState(state);
                    TABGPlayerClient tempPlayer = player;
                    // The lambda runs after this method returns, so parsing continues with the
                    // driving-state byte while weapons are still pending.
                    StartCoroutine(WaitFramesThen(2, () =>
                    {
                        if(tempPlayer.NetworkPlayerHandler == null) 
                            return;
                        
                        //Update their weapons
                        tempPlayer.NetworkPlayerHandler.ChangeWeapons(equipment[0], equipment[1], equipment[2], -1, (byte)equipment[3], att);

                        if (inSkydive)
                        {
                            // player and tempPlayer refer to the same client here because player
                            // is not reassigned after capture.
                            player.NetworkPlayerHandler.AddEffect(WeaponEffect.Skydiving, 0, Vector3.zero);
                        }
                    }));

                    // A player flagged as driving is downed, and the received health is then
                    // written back to the record.
                    if (drivingCar)
                    {
                        player.Down();

                        player.UpdateHealth(health);
                    }

                    // DrivingState is tested as flags; the Driving bit decides whether a car index
                    // and seat bytes follow.
                    DrivingState drivingState = (DrivingState)reader.ReadByte();

                    if ((drivingState & DrivingState.Driving) == DrivingState.Driving)
                    {
                        int carIndex = reader.ReadInt32();

                        // The car is found by CarIndex in m_Cars; if none matches, the rest of the
                        // payload is ignored.
                        TABGCarClient c = m_Cars.Find(car => car.CarIndex == carIndex);

                        if (c == null)
                        {
                            Debug.LogError("Cannot find car with index: " + carIndex);
                            return;
                        }

                        // This RespawnVisualCar overload takes the existing client car, so its
                        // entry in m_Cars is reused.
                        RespawnVisualCar(c);

                        // One occupant byte is read per seat of this car, with 255 meaning an
                        // empty seat.
                        for (int i = 0; i < c.NumberOfSeats; i++)
                        {
                            byte occupant = reader.ReadByte();

                            //No one is sitting in this seat
                            if (occupant == 255)
                                continue;

                            //If the occupant is the local player, we do not need to process this
                            if (occupant == LocalPlayer.PlayerIndex)
                                continue;

                            TABGPlayerClient occupantPlayer = FindAlivePlayer(occupant);

                            //Somethings gone wrong, this is an invalid Player
                            if (occupantPlayer == null)
                            {
                                Debug.LogError("Cant find player in seat: With index: " + occupant);
                                // Unlike the chunk-entry path, an unknown occupant here stops
                                // processing of all remaining seats.
                                return;
                            }

                            //Respawn the player if they are dead
                            if (occupantPlayer.PlayerObject == null)
                                RespawnPlayer(occupantPlayer, 100f, Vector3.zero, occupantPlayer.PlayerIndex);

                            //Put them in the correct seat
                            TABGClientSeat seat = c.GetSeat(i);

                            // Respawned occupants start at the origin with health 100; the seat
                            // action below passes the car's main rig position and rotation.
                            occupantPlayer.UpdateDrivingState(seat.DriverSeat, c);

                            Seat playerSeat = seat.SeatReference;

                            occupantPlayer.NetworkPlayerHandler.Sit(playerSeat, SeatAction.GetIn, c.CarReference.mainRig.position, c.CarReference.mainRig.rotation);
                        }
                    }
                    else if ((drivingState & DrivingState.None) == DrivingState.None)
                    {
                        // Reached when the Driving flag is clear; it unlinks the player from any
                        // car.
                        player.UpdateDrivingState(false, null);
                    }
                }
            }
        }

        //Handles packets that display a player leaving our chunk
        public void HandlePlayerLeftChunk(EventData data)
        {
            // The array is read by position: [0] the player whose car and body are destroyed, [1]
            // a count n, then n recipient indices starting at [2].
            byte[] encodedData = (byte[])data.Parameters[ClientActions.SwedishDataKey];

            //The player index that is removing this player
            byte playerIndexRemoving = encodedData[0];

            byte numberOfPlayersRemoved = encodedData[1];

            // For example {7, 3, 2, 5, 9} on the client with index 5 scans 2, 5 and 9, matches 5,
            // and removes player 7.
            for (int i = 2; i < numberOfPlayersRemoved + 2; i++)
            {
                if (encodedData[i] == LocalPlayer.PlayerIndex)
                {
                    TABGPlayerClient playerToRemoveFromChunk = FindAlivePlayer(playerIndexRemoving);

                    // An unknown player ends the scan, since each recipient index refers to the
                    // same player.
                    if (playerToRemoveFromChunk == null)
                        break;

                    // This is a reference comparison with LocalPlayer, which guards against
                    // destroying our own objects.
                    if (playerToRemoveFromChunk == LocalPlayer)
                    {
                        Debug.LogError("REMOVING MYSELF!??");
                        return;
                    }

                    //Remove the player's car
                    if (playerToRemoveFromChunk.CurrentCar != null && playerToRemoveFromChunk.CurrentCar.CarReference != null)
                        Destroy(playerToRemoveFromChunk.CurrentCar.CarReference.gameObject);

                    //Remove the player
                    if (playerToRemoveFromChunk.PlayerObject != null)
                        Destroy(playerToRemoveFromChunk.PlayerObject);

                    // Only the first match is handled.
                    break;
                }
            }
        }

        //Handles any refreshed game info
        public void HandleGameInfoUpdate(EventData data)
        {
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // The first byte selects the game mode, and the Brawl payload carries one more
                    // game-state byte.
                    switch ((GameMode)reader.ReadByte())
                    {
                        case GameMode.BattleRoyale:
                            break;

                        case GameMode.Brawl:
                            byte gameState = reader.ReadByte();
                            break;
                    }
                }
            }
        }

        //Handles packets that contain chunk removal data
        public void HandleChunkExit(EventData data)
        {
            //The player index matches the local player index then we should update our data
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                // The layout is local index (byte), player count (byte), loot count (UInt16),
                // vehicle count (UInt16), then one index byte per player, one Int32 per loot item
                // and one Int32 per car.
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    //Get the local player index
                    byte localPlayerIndex = reader.ReadByte();

                    // Packets for another player's chunk are ignored without reading further.
                    if (LocalPlayer.PlayerIndex != localPlayerIndex) return;

                    //get the remote player count in this chunk
                    byte playerCount = reader.ReadByte();
                    ushort lootCount = reader.ReadUInt16();
                    ushort vehicleCount = reader.ReadUInt16();

                    Debug.Log($"Receiving ChunkExitCommand: Removing: {lootCount} Loot: {Time.frameCount}");
                    
                    //Loop through each player
                    for (int i = 0; i < playerCount; i++)
                    {
                        //make sure the player we should be receiving is not the local Player (this how many data blocks we have)
                        byte playerIndex = reader.ReadByte();

                        //Make sure we are not removing the local player
                        if (LocalPlayer.PlayerIndex == playerIndex)
                        {
                            // Our own index is skipped, and since each player entry is a single
                            // byte, skipping it does not shift the stream.
                            Debug.LogError("Chunk Exit, Wants to remove myself!?");
                            continue;
                            
                        }
                        //Find the player and remove them
                        TABGPlayerClient player = FindAlivePlayer(playerIndex);

                        //Make sure we found the player in the alive list
                        if (player != null)
                        {
                            //Remove the player's car
                            if (player.CurrentCar != null && player.CurrentCar.CarReference != null)
                                Destroy(player.CurrentCar.CarReference.gameObject);

                            //Remove the player
                            if (player.PlayerObject != null)
                                Destroy(player.PlayerObject);
                        }
                    }

                    Debug.Log($"ChunkExitCommand: Handled Players: {playerCount} : {Time.frameCount}");
                    for (int i = 0; i < lootCount; i++)
                    {
                        int weaponIndex = reader.ReadInt32();

                        // A spawned weapon is removed from m_Weapons; its pickup object is
                        // destroyed if present, otherwise its queued stub is dropped.
                        NetworkGun gun = FindWeapon(weaponIndex);

                        if (gun != null)
                        {
                            m_Weapons.Remove(gun);

                            if (gun.PickUpGun != null)
                                Destroy(gun.PickUpGun.gameObject);
                            else
                                m_weaponsToSpawn.Remove(weaponIndex);
                        }
                        else if (m_weaponsToSpawn.ContainsKey(weaponIndex))
                        {
                            m_weaponsToSpawn.Remove(weaponIndex);
                        }
                    }
                    
                    Debug.Log($"ChunkExitCommand: Handled Loot: {lootCount} : {Time.frameCount}");
                    for (int i = 0; i < vehicleCount; i++)
                    {
                        int carIndex = reader.ReadInt32();

                        // Only the visual GameObject is destroyed; the TABGCarClient stays in
                        // m_Cars, where HandlePlayerEnteredChunk finds it by index and passes it
                        // to RespawnVisualCar.
                        TABGCarClient car = m_Cars.Find(c => c.CarIndex == carIndex);

                        if (car != null)
                            if (car.CarReference)
                                Destroy(car.CarReference.gameObject);
                    }
                    Debug.Log($"ChunkExitCommand: Handled Cars: {vehicleCount} : {Time.frameCount}");
                }
            }

            Debug.Log($"ChunkExitCommand: Finished! : {Time.frameCount}");
        }

        //Handles notifying the clients to change their weapon to the one on this player
        public void HandlePlayerChangedWeapon(EventData data)
        {
            // Weapon changes are ignored until the join handshake has set m_Inited.
            if (!m_Inited) return;
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    //Player Index
                    byte playerIndex = reader.ReadByte();
                    
                    //gear index
                    byte gearIndex = reader.ReadByte();

                    //Get the weapon prefab End Index
                    int primary = reader.ReadInt32();
                    // The layout is player index, gear index (bytes), primary, secondary and
                    // throwable (Int32), a bounded attachment count with that many Int32 values,
                    // and then a fourth weapon Int32.
                    int secondary = reader.ReadInt32();
                    int throwable = reader.ReadInt32();
                    
                    int attachmentCount = ReadBoundedCount(reader, sizeof(int));
                    int[] attachmentIndices = new int[attachmentCount];

                    for (int i = 0; i < attachmentCount; i++)
                        attachmentIndices[i] = reader.ReadInt32();

                    // The fourth weapon comes after the attachment list in the stream but becomes
                    // the fourth ChangeWeapons argument, ahead of the gear index byte.
                    int fourthWeapon = reader.ReadInt32();

                    // The local player's own change echoes back here and is ignored after the full
                    // payload has been read.
                    if (playerIndex == LocalPlayer.PlayerIndex) return;

                    TABGPlayerClient player = FindAlivePlayer(playerIndex);

                    //This should not happen
                    if (player == null)
                    {
                        Debug.LogError("Cant find player changing weapon: " + playerIndex);

                        return;
                    }

                    NetworkPlayer networkPlayer = player.NetworkPlayerHandler;

                    if (networkPlayer != null)
                    {
                        // Nothing is applied when the player is in the alive list but has no
                        // NetworkPlayer handler.
                        networkPlayer.ChangeWeapons(primary, secondary, throwable, fourthWeapon, gearIndex, attachmentIndices);
                    }
                }
            }
        }

        //Handles packets coming from other players that tell us _they_ have joined the game
        public void HandlePlayerJoin(EventData data)
        {
            #region Handshake

            //Get the joining player id key

            float health;

            // Both ids default to empty, so a missing parameter key disables the matching filter
            // below.
            string joiningPlayerIDFaceBook = string.Empty;
            string joiningPlayerIDPlayFab = string.Empty;

            if (data.Parameters.ContainsKey(ClientActions.JoinRequestFacebookIDKey))
            {
                joiningPlayerIDFaceBook = (string)data
                    .Parameters[ClientActions.JoinRequestFacebookIDKey];
            }
            if (data.Parameters.ContainsKey(ClientActions.JoinRequestPlayFabIDKey))
            {
                joiningPlayerIDPlayFab = (string)data
                    .Parameters[ClientActions.JoinRequestPlayFabIDKey];
            }

            //if this is addressed to someone else stop processing
            if (!string.IsNullOrEmpty(joiningPlayerIDFaceBook) && joiningPlayerIDFaceBook != m_Client.UserId) return;
            
            // An event carrying our own id under the PlayFab key is dropped, while the Facebook
            // check above drops events whose id belongs to someone else; with neither key, both
            // filters pass.
            if (!string.IsNullOrEmpty(joiningPlayerIDPlayFab) && joiningPlayerIDPlayFab == m_Client.UserId) return;

            byte newPlayerIndex;

            byte teamIndex;

            string displayName;

            string playFabUserID;

            int[] gearIndices;

            Vector3 spawnPosition;

            float rotation;

            bool isDead;

            bool drivingCar;

            // The car fields keep these defaults unless the handshake's hasCar flag is set.
            bool hasCar = false;

            int carIndex = -1;

            // remoteWeaponType stays 0 unless the remote join payload carries a trailing weapon
            // type.
            int carNameIndex = -1;

            //Get the header data

            int remoteWeaponType = 0;

            // Every join payload starts with player index, team index, display name and PlayFab
            // user id; ReadString expects each string to carry a 7-bit encoded length prefix.
            using (MemoryStream stream = new MemoryStream((byte[])data
                       .Parameters[ClientActions.SwedishDataKey]))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    //Get the playerindex
                    newPlayerIndex = reader.ReadByte();

                    //Get the teamIndex
                    teamIndex = reader.ReadByte();

                    //Get the display Name
                    displayName = reader.ReadString();

                    //Get the playfab Userid
                    playFabUserID = reader.ReadString();
                    
                    //this is a response to our join request
                    if (playFabUserID == m_Client.UserId)
                    {
                        //Make sure we have not already recieved one
                        if (m_Inited)
                        {
                            // A second handshake after initialization is rejected before any of
                            // its data is applied.
                            Debug.LogError("Already inited!");
                            return;
                        }

                        //Get our init data
                        //Get if we are spectating or participating
                        bool tempSpectating = reader.ReadBoolean();

                        //Our Spawn position
                        spawnPosition.x = reader.ReadSingle();
                        // The spawn position and the yaw-only rotation float are passed to
                        // SpawnLocalPlayer below.
                        spawnPosition.y = reader.ReadSingle();
                        spawnPosition.z = reader.ReadSingle();

                        //Our spawn rotation
                        rotation = reader.ReadSingle();

                        //Are we dead?
                        isDead = reader.ReadBoolean();

                        //Are we driving a car?
                        drivingCar = reader.ReadBoolean();

                        //Get our health
                        health = reader.ReadSingle();

                        //Determine if we have a car
                        hasCar = reader.ReadBoolean();

                        // The car name index and car index are present only when hasCar is true.
                        if (hasCar)
                        {
                            //If we have a car, get those specifics
                            carNameIndex = reader.ReadInt32();
                            carIndex = reader.ReadInt32();
                        }

                        //Is this in modded game-mode? if so lets parse some data (kind of in modded handshake)
                        int bombIndex = -1;

                        // In Deception mode the handshake carries an extra bomb index, so
                        // CurrentGameMode must already be set for the following reads to line up;
                        // other modes pass -1.
                        if (CurrentGameMode == GameMode.Deception)
                        {
                            bombIndex = reader.ReadInt32();
                        }

                        Debug.Log($"Init Request OK: New index: {newPlayerIndex}Spawn: {spawnPosition}");
                        // The local player is created and locked before the dead or driving
                        // checks, which use LocalPlayer right after.
                        SpawnLocalPlayer(newPlayerIndex, teamIndex, spawnPosition, rotation, tempSpectating, bombIndex);

                        //Lock the player until the game is Started
                        Player.localPlayer.LockPlayer();

                        // The handler is captured before the dead branch, which destroys the
                        // player object only when a handler existed.
                        NetworkPlayer localHandler = LocalPlayer.NetworkPlayerHandler;

                        //If we are dead, then we may actually be still in spectator 
                        if (isDead)
                        {
                            Debug.LogError("Is Dead when joining, destroying player");
                            //Player is in spectator state
                            LocalPlayer.Kill();
                            
                            if (localHandler != null) Destroy(LocalPlayer.PlayerObject);
                        }
                        else if (drivingCar)
                        {
                            // The driving case repeats the zero-health WasDamaged call from
                            // HandleChunkEntry, deferred by two frames so it runs after the local
                            // player is set up.
                            StartCoroutine(WaitFramesThen(2, () =>
                            {
                                LocalPlayer.UpdateHealth(0f);
                                LocalPlayer.NetworkPlayerHandler.WasDamaged(new Vector3());
                                LocalPlayer.UpdateHealth(health);
                            }));
                        }

                        // Health is written here for dead, driving and normal joins alike, and the
                        // handler is then told about the change.
                        LocalPlayer.UpdateHealth(health);

                        // The check uses UnityEngine.Object's bool conversion, so a missing
                        // handler skips HealthChanged.
                        if (localHandler) localHandler.HealthChanged();

                        #region Handshake new Players

                        //Receive the other players data
                        byte playerCount = reader.ReadByte();

                        for (int i = 0; i < playerCount; i++)
                        {
                            //Get the relevant join data (teamIndex, player Index, display name, and number of gear indices)
                            byte joinedIndex = reader.ReadByte();

                            byte joinedTeamIndex = reader.ReadByte();

                            string joinedDisplayName = reader.ReadString();

                            int joinedBlessing = reader.ReadInt32();

                            int gearCount = ReadBoundedCount(reader, sizeof(int));

                            //Create an array of the appropriate size and fill it with the gear indices
                            int[] gearIndicies = new int[gearCount];

                            for (int j = 0; j < gearCount; j++)
                                gearIndicies[j] = -1;

                            for (int j = 0; j < gearCount; j++)
                                gearIndicies[j] = reader.ReadInt32();

                            bool inCar = reader.ReadBoolean();

                            int weaponType = reader.ReadInt32();

                            //Make sure this is not us
                            if (joinedIndex != LocalPlayer.PlayerIndex)
                                SpawnRemotePlayer(joinedDisplayName, joinedIndex, joinedTeamIndex, gearIndicies, inCar, weaponType, joinedBlessing);
                        }

                        // Team indices are assigned once, after all listed players have spawned.
                        AssignPlayersTeamIndex();
                        #endregion

                        #region Handshake Round State Variables

                        //Get the loot count
                        int lootCount = reader.ReadInt32();

                        // Loot count is an Int32 here rather than the UInt16 used in chunk entry;
                        // each record has the same 24-byte layout and is queued the same way.
                        for (int i = 0; i < lootCount; i++)
                        {
                            int lootIndex = reader.ReadInt32();
                            int itemIdentifier = reader.ReadInt32();
                            int itemQuantity = reader.ReadInt32();
                            
                            Vector3 spawnPos;
                            spawnPos.x = reader.ReadSingle();
                            spawnPos.y = reader.ReadSingle();
                            spawnPos.z = reader.ReadSingle();
                            
                            if (!m_weaponsToSpawn.ContainsKey(lootIndex))
                            {
                                m_weaponsToSpawn.Add(lootIndex, new WeaponStub()
                                {
                                    Index = lootIndex,
                                    UniqueIdentifier = itemIdentifier,
                                    Quantity = itemQuantity,
                                    SpawnPosition = spawnPos,
                                });

                            }
                        }

                        //Get the # of vehicles and receive them
                        int vehicleCount = reader.ReadInt32();

                        // Each vehicle record holds type, network index and seat count (Int32),
                        // one seat index per seat, then a part count byte with one part record per
                        // part.
                        for (int i = 0; i < vehicleCount; i++)
                        {
                            int typeOfVehicle = reader.ReadInt32();
                            int index = reader.ReadInt32();
                            Car carPrefab = GetCarPrefab(typeOfVehicle);
                            // Seat components come from the object returned by GetCarPrefab, and
                            // the received seat indices are written onto them in order.
                            var carSeats = carPrefab.GetComponentsInChildren<Seat>();
                            int seatCount = reader.ReadInt32();
                            // A mismatch is only logged; all seatCount values are still read, so
                            // with 4 seats and 6 values received, the first 4 are applied and 2
                            // are discarded.
                            if(carSeats.Length != seatCount)
                                Debug.LogError($"Number of seats does not match for car: {carPrefab.name} Have seats: {carSeats.Length} Recieved: {seatCount}");
                            for (int j = 0; j < seatCount; j++)
                            {
                                var seatIndex = reader.ReadInt32();
                                if (j < carSeats.Length)
                                {
                                    carSeats[j].SetNetworkIndex(seatIndex);
                                }
                            }
                            
                            // The client car starts without a visual car (null) and gets
                            // ClientDamageCar as its damage callback before it joins m_Cars.
                            TABGCarClient c = new TABGCarClient(null, carSeats, index, typeOfVehicle, ClientDamageCar);

                            m_Cars.Add(c);
                            
                            // Each part record is a part type byte, a health float and an injury
                            // string, applied to the car in order.
                            byte rawBytesLength = reader.ReadByte();
                            for (int j = 0; j < rawBytesLength; j++)
                            {
                                var partTypeIndex = reader.ReadByte();
                                var partHealth = reader.ReadSingle();
                                var partInjury = reader.ReadString();
                                c.InitPart(partTypeIndex, partHealth, partInjury);
                            }
                        }
                        
                        // The floats are read as time of day, ring size and simulated time,
                        // followed by a byte count of radius and time pairs.
                        float time = reader.ReadSingle();

                        float ringSize = reader.ReadSingle();

                        float timeOfSim = reader.ReadSingle();

                        byte moarRings = reader.ReadByte();

                        float[] ringRadii = new float[moarRings];
                        float[] ringTimes = new float[moarRings];

                        for (int i = 0; i < moarRings; i++)
                        {
                            ringRadii[i] = reader.ReadSingle();
                            ringTimes[i] = reader.ReadSingle();
                        }
                        
                        // SetRingSettings takes ring size, the radius and time arrays, and then
                        // simulated time, an order that differs from the read order.
                        m_GameHandler.SetRingSettings(ringSize, ringRadii, ringTimes, timeOfSim);

                        //Initialize the lives, kills to win count for this client
                        int lives = reader.ReadInt32();

                        ushort killsToWin = reader.ReadUInt16();

                        // Lives arrive as an Int32 and kills to win as a UInt16.
                        m_TeamsAlive.InitLives(lives);

                        m_TeamsAlive.InitKillsToWin(killsToWin);
                        #endregion

                        #region Handshake Explicit Info

                        //Get the game state
                        GameState gameState = (GameState)reader.ReadByte();
                        
                        // A CountDown state carries one more float for the tick length.
                        m_GameHandler.ForceGameState(gameState);

                        if (gameState == GameState.CountDown)
                        {
                            float tickLength = reader.ReadSingle();
                            m_GameHandler.ForceTick(tickLength);
                        }

                        //Are we flying?
                        if (gameState == GameState.Flying || gameState == GameState.Started)
                        {
                            // In Flying or Started games outside Test mode a fly flag follows;
                            // when true, two positions of three floats each (start and target) are
                            // read and flying begins.
                            if (CurrentGameMode != GameMode.Test)
                            {
                                bool shallFly = reader.ReadBoolean();
                                Debug.Log("Shall fly! " + shallFly.ToString());
                                if (shallFly)
                                {
                                    Vector3 startPosition;
                                    startPosition.x = reader.ReadSingle();
                                    startPosition.y = reader.ReadSingle();
                                    startPosition.z = reader.ReadSingle();

                                    Vector3 startTargetPosition;
                                    startTargetPosition.x = reader.ReadSingle();
                                    startTargetPosition.y = reader.ReadSingle();
                                    startTargetPosition.z = reader.ReadSingle();
                                    StartFlying(startPosition, startTargetPosition);
                                }
                                else
                                {
                                    // A player who should not fly opens the network on the local
                                    // handler.
                                    LocalPlayer.NetworkPlayerHandler.OpenNetwork();
                                }
                            }
                        }

                        // Time of day, read before the ring data, is applied only after the game
                        // state is set.
                        UpdateTimeOfDay(time);

                        if (hasCar)
                        {
                            // The local player is placed into its car only after the vehicles
                            // above have been added to m_Cars.
                            HandleLocalPlayerInsideCarMidGame(carNameIndex, carIndex);
                        }

                        // The sub-scene manager is started only if one is assigned.
                        if (m_SubScenesManager != null)
                            m_SubScenesManager.Go();

                        //Set that we are now initialized with this data (we cannot do anything until we have received this)
                        m_Inited = true;
                        
                        // m_Inited is set before InitGame, so handlers gated on it accept packets
                        // from here on.
                        InitGame();
                        #endregion
                        // Returning skips the remote-join path below, which is meant for other
                        // players only.
                        return;
                    }

                    //We are receiving the info of another player joining
                    int gearLength = ReadBoundedCount(reader, sizeof(int));

                    // A remote join carries a bounded gear list and a driving flag after the
                    // header.
                    gearIndices = new int[gearLength];

                    for (int i = 0; i < gearLength; i++)
                        gearIndices[i] = reader.ReadInt32();

                    drivingCar = reader.ReadBoolean();

                    // PeekChar returns -1 at the end of the stream, so a payload that ends after
                    // the driving flag leaves remoteWeaponType at 0.
                    if (reader.PeekChar() != -1)
                        remoteWeaponType = reader.ReadInt32();                    
                }
            }

            // A remote join that arrives before our own handshake is dropped after parsing, since
            // there is no local game to add the player to.
            if (!m_Inited)
            {
                Debug.LogError("Recieves login info for new players when local players has not joined yet, returning...");
                return;
            }

            Debug.Log(displayName + " : " + playFabUserID + " Joined!");
            // Players joining later get int.MaxValue as the blessing argument, while players
            // listed in the handshake get their received blessing.
            SpawnRemotePlayer(displayName, newPlayerIndex, teamIndex, gearIndices, drivingCar, remoteWeaponType, int.MaxValue);
            AssignPlayersTeamIndex();

            #endregion
        }
        
        //Spawn Loot and Start Rings
        private void InitGame()
        {
            switch (CurrentGameMode)
            {
                case GameMode.BattleRoyale:
                {
                    break;
                }
                case GameMode.Brawl:
                    break;
                case GameMode.Test:
                    break;
                case GameMode.Bomb:
                {
                    break;
                }
            }
        }

        //Reads an element count and makes sure the remaining data can hold that many elements
        private static int ReadBoundedCount(BinaryReader reader, int elementSize)
        {
            // The count must fit in the bytes still unread: with 20 bytes left and elementSize 4
            // the limit is 5, so a count of 6 or any negative count throws EndOfStreamException.
            int count = reader.ReadInt32();
            Stream baseStream = reader.BaseStream;
            // Integer division ignores leftover bytes, and the check covers only the elements
            // themselves, not any fields that follow them in the payload.
            if (count < 0 || count > (baseStream.Length - baseStream.Position) / elementSize)
                throw new EndOfStreamException("Element count " + count + " exceeds the remaining data.");
            return count;
        }

        #endregion
    }
}
