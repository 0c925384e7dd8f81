/*
 * Turns incoming Photon events about thrown items, death loot, respawns, removed loot, health
 * regeneration, firing and batched movement into changes to local game objects. Most handlers read
 * the byte array stored under EventPayloadKey with a BinaryReader in a fixed field order, then
 * look up the player by index in the alive or dead lists. The shared lists m_Weapons,
 * m_AlivePlayers, m_DeadPlayers and m_Cars are kept in step with the server here.
 * HandlePlayerRespawnFromBoss rewrites a respawn payload in place and then hands it to
 * HandlePlayerRespawn, so both depend on the same byte layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Landfall.Network
{
	public partial class PhotonServerHandler : MonoBehaviour
	{
		/// <summary>
		/// Parameter key under which every handler here finds its event's byte payload.
		/// </summary>
		private const byte EventPayloadKey = 17;

		/// <summary>
		/// Payload order is thrower index byte, weapon index, loot type, weapon type, position
		/// (three floats), force (three floats) and an ignore-direction flag; all fields are read
		/// before the thrower lookup, so an unknown thrower just logs and returns.
		/// </summary>
		public void HandleItemThrow(EventData data)
		{
			using (MemoryStream input = new MemoryStream((byte[])data.Parameters[EventPayloadKey]))
			{
				using (BinaryReader binaryReader = new BinaryReader(input))
				{
					byte index = binaryReader.ReadByte();
					int weaponIndex = binaryReader.ReadInt32();
					int weaponLootType = binaryReader.ReadInt32();
					int weaponType = binaryReader.ReadInt32();
					Vector3 pos = default(Vector3);
					pos.x = binaryReader.ReadSingle();
					pos.y = binaryReader.ReadSingle();
					pos.z = binaryReader.ReadSingle();
					Vector3 force = default(Vector3);
					force.x = binaryReader.ReadSingle();
					force.y = binaryReader.ReadSingle();
					force.z = binaryReader.ReadSingle();
					bool ignoreDirection = binaryReader.ReadBoolean();
					TABGPlayerClient tABGPlayerClient = FindAlivePlayer(index);
					if (tABGPlayerClient == null)
					{
						Debug.LogError("Cant find thrower: " + index);
						return;
					}
					// With no NetworkPlayerHandler on the thrower, nothing is spawned and
					// m_Weapons is left unchanged.
					if (tABGPlayerClient.NetworkPlayerHandler != null)
					{
						NetworkGun weapon;
						// FindWeapon is called again after each removal, so every entry sharing
						// this weapon index is dropped and its pickup destroyed before the new one
						// is added, leaving at most one gun per index.
						for (weapon = FindWeapon(weaponIndex); weapon != null; weapon = FindWeapon(weaponIndex))
						{
							Debug.Log("Duplicate Weapon " + weaponIndex);
							m_Weapons.Remove(weapon);
							if ((bool)weapon.PickUpGun)
							{
								UnityEngine.Object.Destroy(weapon.PickUpGun.gameObject);
							}
						}
						// The object returned by ThrowItem is wrapped with the same weapon index
						// and loot type so later removal events can find it by index.
						NetworkGun item = new NetworkGun(tABGPlayerClient.NetworkPlayerHandler.ThrowItem(weaponLootType, weaponIndex, weaponType, pos, force, ignoreDirection), weaponIndex, weaponLootType);
						m_Weapons.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// All dropped items spawn at one shared position; the count is an unsigned 16-bit value,
		/// so zero items reads only the position and spawns nothing.
		/// </summary>
		public void HandlePlayerDeathLoot(EventData data)
		{
			using (MemoryStream input = new MemoryStream((byte[])data.Parameters[EventPayloadKey]))
			{
				using (BinaryReader binaryReader = new BinaryReader(input))
				{
					ushort lootCount = binaryReader.ReadUInt16();
					Vector3 pos = default(Vector3);
					pos.x = binaryReader.ReadSingle();
					pos.y = binaryReader.ReadSingle();
					pos.z = binaryReader.ReadSingle();
					for (int i = 0; i < lootCount; i++)
					{
						// The seed is passed to SpawnWeapon and also reused to seed the scatter
						// trajectory, so a given seed yields the same rotation and throw force.
						int seed = binaryReader.ReadInt32();
						int weaponLootType = binaryReader.ReadInt32();
						int weaponType = binaryReader.ReadInt32();
						GameObject lootItem = SpawnWeapon(weaponLootType, seed, weaponType, pos);
						// The trajectory needs the local player's throwing mask, so without a
						// local player, or when SpawnWeapon returns null, the item stays where it
						// spawned.
						if (Player.localPlayer != null && lootItem != null)
						{
							DoTrejectoryForLootItem(lootItem, seed);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reseeds Unity's global Random with the loot seed before drawing, so the rotation and
		/// forward force follow from the seed alone; any later Random use continues from this
		/// seeded state.
		/// </summary>
		private void DoTrejectoryForLootItem(GameObject lootItem, int seed)
		{
			TrejectoryCalculator trejectoryCalculator = lootItem.AddComponent<TrejectoryCalculator>();
			UnityEngine.Random.InitState(seed);
			lootItem.transform.rotation = UnityEngine.Random.rotation;
			// Float Range is inclusive at both ends, so forward force lies between 0 and 5, with
			// no upward force.
			trejectoryCalculator.forwardForce = UnityEngine.Random.Range(0f, 5f);
			trejectoryCalculator.upForce = 0f;
			trejectoryCalculator.mask = Player.localPlayer.m_interactionHandler.m_throwingMask;
		}

		/// <summary>
		/// Reads two integers and a position from the payload; nothing read here is applied to the
		/// scene.
		/// </summary>
		public void HandleWeaponSpawn(EventData data)
		{
			using (MemoryStream input = new MemoryStream((byte[])data.Parameters[EventPayloadKey]))
			{
				using (BinaryReader binaryReader = new BinaryReader(input))
				{
					binaryReader.ReadInt32();
					binaryReader.ReadInt32();
					Vector3 position = default(Vector3);
					position.x = binaryReader.ReadSingle();
					position.y = binaryReader.ReadSingle();
					position.z = binaryReader.ReadSingle();
				}
			}
		}

		/// <summary>
		/// respawnData[1] is the index of the first player entry, because byte 0 holds the player
		/// count in the layout HandlePlayerRespawn reads.
		/// </summary>
		public void HandlePlayerRespawnFromBoss(EventData data)
		{
			byte[] respawnData = (byte[])data.Parameters[EventPayloadKey];
			if (respawnData[1] == LocalPlayer.PlayerIndex)
			{
				// Entry layout after the count byte is index (1), new index (2), health (3 to 6),
				// position x, y, z (7 to 18) and rotation (19 to 22), so offset 7 with 4-byte
				// floats writes x at 7, y at 11, z at 15 and rotation at 19.
				int offset = 7;
				int count = 4;
				BossFightHandler bossFightHandler = UnityEngine.Object.FindObjectOfType<BossFightHandler>();
				Vector3 currentPlayerPosition = bossFightHandler.GetCurrentPlayerPosition();
				float rotation = 0f;
				float posX = currentPlayerPosition.x;
				float posY = currentPlayerPosition.y;
				float posZ = currentPlayerPosition.z;
				// BitConverter uses machine byte order, matching the BinaryReader that later reads
				// these floats on little-endian platforms.
				Array.Copy(BitConverter.GetBytes(posX), 0, respawnData, offset, count);
				Array.Copy(BitConverter.GetBytes(posY), 0, respawnData, offset + count, count);
				Array.Copy(BitConverter.GetBytes(posZ), 0, respawnData, offset + count * 2, count);
				Array.Copy(BitConverter.GetBytes(rotation), 0, respawnData, offset + count * 3, count);
				// The boss-fight player is destroyed and the boss disabled before the patched
				// respawn runs, so the new player appears at the boss-fight position with zero
				// yaw.
				bossFightHandler.DestroyPlayer();
				UnityEngine.Object.FindObjectOfType<BossParent>().DisableBoss();
				data.Parameters[EventPayloadKey] = respawnData;
				// The patched respawn is deferred through WaitThen with zero delay instead of
				// being run directly.
				StartCoroutine(WaitThen(0f, delegate
				{
					HandlePlayerRespawn(data);
				}));
			}
			else
			{
				HandlePlayerRespawn(data);
			}
			// In both branches, three seconds later the player named by the first entry is
			// launched into skydiving with a zero vector, if that player still has an object.
			Action wait = delegate
			{
				TABGPlayerClient tABGPlayerClient = FindPlayer(respawnData[1]);
				GameObject playerObject = tABGPlayerClient != null ? tABGPlayerClient.PlayerObject : null;
				if (playerObject != null)
				{
					playerObject.GetComponent<Skydiving>().NetworkLaunch(Vector3.zero);
				}
			};
			StartCoroutine(WaitThen(3f, wait));
		}

		/// <summary>
		/// Each entry is 23 bytes: index, new index, health, position, rotation and a curse byte;
		/// entries apply in payload order, and the players-updated callback runs once after all of
		/// them.
		/// </summary>
		public void HandlePlayerRespawn(EventData data)
		{
			using (MemoryStream input = new MemoryStream((byte[])data.Parameters[EventPayloadKey]))
			{
				using (BinaryReader binaryReader = new BinaryReader(input))
				{
					byte playerCount = binaryReader.ReadByte();
					for (int i = 0; i < playerCount; i++)
					{
						byte index = binaryReader.ReadByte();
						byte newIndex = binaryReader.ReadByte();
						float health = binaryReader.ReadSingle();
						Vector3 pos = default(Vector3);
						pos.x = binaryReader.ReadSingle();
						pos.y = binaryReader.ReadSingle();
						pos.z = binaryReader.ReadSingle();
						float rot = binaryReader.ReadSingle();
						byte curseAmount = binaryReader.ReadByte();
						RespawnClient(index, newIndex, health, pos, rot);
						// The curse is applied under the old index, after RespawnClient may
						// already have moved the player to the new index.
						HandleAddCurse(index, curseAmount);
					}
				}
			}
			if (m_OnPlayersUpdatedAction != null)
			{
				m_OnPlayersUpdatedAction();
			}
		}

		/// <summary>
		/// The local player is rebuilt by RespawnLocalPlayer; any other player is sought first
		/// among the dead, then the alive, so respawning a player still listed as alive also works.
		/// </summary>
		private void RespawnClient(byte index, byte newIndex, float health, Vector3 pos, float rot)
		{
			Debug.Log("Respawning Player: " + index + " New INdex: " + newIndex + " Health: " + health + " Pos: " + pos);
			TABGPlayerClient tABGPlayerClient;
			if (index == LocalPlayer.PlayerIndex)
			{
				tABGPlayerClient = LocalPlayer;
				RespawnLocalPlayer(health, pos, newIndex, rot);
			}
			else
			{
				tABGPlayerClient = FindDeadPlayer(index);
				if (tABGPlayerClient == null)
				{
					tABGPlayerClient = FindAlivePlayer(index);
					if (tABGPlayerClient == null)
					{
						Debug.LogError("Cant find PLayer with index: " + index + " Cannot respawn...");
						return;
					}
				}
				tABGPlayerClient.Respawn();
				RespawnPlayer(tABGPlayerClient, health, pos, newIndex, rot);
				// Teammate listeners are notified only for remote players in the local player's
				// group.
				if (tABGPlayerClient.GroupIndex == LocalPlayer.GroupIndex && m_OnTeamMatesUpdatedAction != null)
				{
					m_OnTeamMatesUpdatedAction();
				}
			}
			// Remove does nothing if the player was not dead, and the Contains check keeps the
			// alive list free of duplicates.
			m_DeadPlayers.Remove(tABGPlayerClient);
			if (!m_AlivePlayers.Contains(tABGPlayerClient))
			{
				m_AlivePlayers.Add(tABGPlayerClient);
			}
		}

		/// <summary>
		/// The old spectator view is removed and control is released before the old body is
		/// destroyed, so the handler does not keep driving a destroyed object.
		/// </summary>
		private void RespawnLocalPlayer(float health, Vector3 pos, byte newIndex, float rot)
		{
			Debug.Log("Respawning Local PLayer!");
			RemoveOldSpectator();
			if (LocalPlayer.NetworkPlayerHandler != null)
			{
				LocalPlayer.NetworkPlayerHandler.LoseControl();
				UnityEngine.Object.Destroy(LocalPlayer.PlayerObject);
			}
			if (LocalPlayer.PlayerObject != null)
			{
				UnityEngine.Object.Destroy(LocalPlayer.PlayerObject);
			}
			LocalPlayer.Respawn();
			LocalPlayer.UpdateIndex(newIndex);
			LocalPlayer.UpdateHealth(health);
			// Only yaw comes from the payload; pitch and roll are zero.
			m_SpawnedPlayer = UnityEngine.Object.Instantiate(m_PlayerObject, pos, Quaternion.Euler(new Vector3(0f, rot, 0f)));
			m_SpawnedPlayer.name = "(LOCAL)" + newIndex + " : " + PhotonServerConnector.PlayerName;
			LocalPlayer.UpdateObject(m_SpawnedPlayer);
			LocalPlayer.NetworkPlayerHandler.GetControl(this, true, LocalPlayer);
			PlayerMaterialSwapper materialSwapper = m_SpawnedPlayer.GetComponent<PlayerMaterialSwapper>();
			// Outside Deception mode the local player keeps the prefab's own material.
			if (CurrentGameMode == GameMode.Deception)
			{
				materialSwapper.SetMaterial(m_MaterialDatabase.GetDeceptionMaterial(LocalPlayer.ColourIndex));
			}
			CharacterGearHandler gearHandler = m_SpawnedPlayer.GetComponent<CharacterGearHandler>();
			if (gearHandler == null)
			{
				Debug.LogError("No GearHandler can be found on player: " + PhotonServerConnector.PlayerName, m_SpawnedPlayer);
				// Returning here skips SetActive and the streamer assignment, so the new object
				// keeps whatever active state it was instantiated with.
				return;
			}
			gearHandler.RemoveAllGear();
			gearHandler.AttachGear(LocalPlayer.GearData);
			m_SpawnedPlayer.SetActive(true);
			AssignAllStreamers assignAllStreamers = UnityEngine.Object.FindObjectOfType<AssignAllStreamers>();
			if ((bool)assignAllStreamers)
			{
				assignAllStreamers.SetStreamerTransform(LocalPlayer.PlayerHip);
			}
		}

		/// <summary>
		/// Rebuilds a remote player's body; any exception is caught and logged, so one bad player
		/// does not stop the caller's loop over other entries.
		/// </summary>
		private void RespawnPlayer(TABGPlayerClient player, float health, Vector3 pos, byte newIndex, float rot = 0f)
		{
			try
			{
				if (player.PlayerObject != null)
				{
					UnityEngine.Object.Destroy(player.PlayerObject);
				}
				player.UpdateIndex(newIndex);
				player.UpdateHealth(health);
				GameObject gameObject = UnityEngine.Object.Instantiate(m_PlayerObject, pos, Quaternion.Euler(new Vector3(0f, rot, 0f)));
				player.UpdateObject(gameObject);
				gameObject.name = player.PlayerName + " : " + player.PlayerIndex;
				player.NetworkPlayerHandler.GetControl(this, false, player);
				// Players outside the local group get the enemy material, or their colour material
				// in Deception mode, and are marked unfriendly; teammates keep the prefab
				// defaults.
				if (player.GroupIndex != LocalPlayer.GroupIndex)
				{
					PlayerMaterialSwapper materialSwapper = gameObject.GetComponent<PlayerMaterialSwapper>();
					if (CurrentGameMode == GameMode.Deception)
					{
						materialSwapper.SetMaterial(m_MaterialDatabase.GetDeceptionMaterial(player.ColourIndex));
					}
					else
					{
						materialSwapper.SetMaterial(m_enemyMaterial);
					}
					gameObject.GetComponent<Player>().isFriendly = false;
				}
				CharacterGearHandler gearHandler = gameObject.GetComponent<CharacterGearHandler>();
				if (gearHandler == null)
				{
					Debug.LogError("No GearHandler can be found on player: " + player.PlayerName, gameObject);
					return;
				}
				gearHandler.RemoveAllGear();
				gearHandler.AttachGear(player.GearData);
				player.NetworkPlayerHandler.UpdatePlayerState();
				gameObject.SetActive(true);
				// int.MaxValue marks a player with no weapon; otherwise a fresh copy of the weapon
				// prefab is picked up after a delay of 2.
				if (player.WeaponType != int.MaxValue && m_LootDatabase.HasDataEntry(player.WeaponType))
				{
					GameObject pickup = UnityEngine.Object.Instantiate(m_LootDatabase.GetDataEntry(player.WeaponType).prefab);
					gameObject.GetComponent<InteractionHandler>().NetworkPickUpWIthDelay(2, pickup.GetComponent<Pickup>());
				}
				if (this.m_OnPlayerSpawnedAction != null)
				{
					this.m_OnPlayerSpawnedAction(player);
				}
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.LogError("Error while respawning player: " + ex);
			}
		}

		/// <summary>
		/// A weapon index of int.MaxValue clears every tracked weapon; any other value removes just
		/// that one, and an unknown index is ignored.
		/// </summary>
		public void HandleLootRemovedFromMap(EventData data)
		{
			int weaponIndex;
			using (MemoryStream input = new MemoryStream((byte[])data.Parameters[EventPayloadKey]))
			{
				using (BinaryReader binaryReader = new BinaryReader(input))
				{
					weaponIndex = binaryReader.ReadInt32();
				}
			}
			if (weaponIndex == int.MaxValue)
			{
				// Walking backwards keeps removals from shifting entries not yet visited; null
				// entries are skipped, and the list is replaced afterwards so those nulls are
				// dropped too.
				for (int i = m_Weapons.Count - 1; i >= 0; i--)
				{
					NetworkGun networkGun = m_Weapons[i];
					if (networkGun == null)
					{
						continue;
					}
					if ((bool)networkGun.PickUpGun)
					{
						UnityEngine.Object.Destroy(networkGun.PickUpGun.gameObject);
					}
					if (m_Weapons.Contains(networkGun))
					{
						m_Weapons.Remove(networkGun);
					}
				}
				m_Weapons = new List<NetworkGun>();
				return;
			}
			NetworkGun removedGun = FindWeapon(weaponIndex);
			if (removedGun != null)
			{
				if ((bool)removedGun.PickUpGun)
				{
					UnityEngine.Object.Destroy(removedGun.PickUpGun.gameObject);
				}
				if (m_Weapons.Contains(removedGun))
				{
					m_Weapons.Remove(removedGun);
				}
			}
		}

		/// <summary>
		/// Only the first payload byte is used, as the index of the alive player who starts
		/// regenerating health.
		/// </summary>
		public void HandlePlayerReg(EventData data)
		{
			byte index = ((byte[])data.Parameters[EventPayloadKey])[0];
			TABGPlayerClient tABGPlayerClient = FindAlivePlayer(index);
			if (tABGPlayerClient == null)
			{
				Debug.LogError("Cant find player that is regging health");
			}
			else
			{
				tABGPlayerClient.NetworkPlayerHandler.StartRegHealth();
			}
		}

		public void HandlePlayerFire(EventData data)
		{
			// Fire events arriving before initialisation are dropped without reading the payload.
			if (!m_Inited)
			{
				return;
			}
			byte index;
			FiringMode firingMode;
			Vector3 point = default(Vector3);
			Quaternion direction = default(Quaternion);
			int radius = int.MaxValue;
			byte[] fireData;
			BulletEffectType bulletEffect = BulletEffectType.Nothing;
			fireData = (byte[])data.Parameters[EventPayloadKey];
			using (MemoryStream input = new MemoryStream(fireData))
			{
				using (BinaryReader binaryReader = new BinaryReader(input))
				{
					index = binaryReader.ReadByte();
					firingMode = (FiringMode)binaryReader.ReadByte();
					// This four-byte field is consumed only so the following fields line up.
					binaryReader.ReadInt32();
					if ((firingMode & FiringMode.ContainsDirection) == FiringMode.ContainsDirection)
					{
						point.x = binaryReader.ReadSingle();
						point.y = binaryReader.ReadSingle();
						point.z = binaryReader.ReadSingle();
						byte rotationByte = binaryReader.ReadByte();
						// A rotation byte of 4 or more encodes the whole rotation; values 0 to 3
						// mean six more bytes follow, so the reader's position depends on this
						// test.
						if (rotationByte >= 4)
						{
							direction = NetworkOptimizationHelper.ConstructQuaternion(rotationByte);
						}
						else
						{
							direction = NetworkOptimizationHelper.ConstructQuaternion(rotationByte, binaryReader.ReadBytes(6));
						}
					}
					// radius stays int.MaxValue when the sync flag is absent.
					if ((firingMode & FiringMode.WantsToBeSynced) == FiringMode.WantsToBeSynced)
					{
						radius = binaryReader.ReadInt32();
					}
					if ((firingMode & FiringMode.UseBulletEffect) == FiringMode.UseBulletEffect)
					{
						bulletEffect = (BulletEffectType)binaryReader.ReadByte();
					}
				}
			}
			TABGPlayerClient tABGPlayerClient = FindAlivePlayer(index);
			if (tABGPlayerClient == null)
			{
				return;
			}
			NetworkPlayer networkPlayerHandler = tABGPlayerClient.NetworkPlayerHandler;
			if (networkPlayerHandler != null)
			{
				ShootDirectionWrapper wrapper = new ShootDirectionWrapper(bulletEffect);
				// Without the direction flag the wrapper carries only the bullet effect, leaving
				// point and direction at their defaults unused.
				if ((firingMode & FiringMode.ContainsDirection) == FiringMode.ContainsDirection)
				{
					wrapper = new ShootDirectionWrapper(point, direction, radius, bulletEffect);
				}
				networkPlayerHandler.UpdateFireState(firingMode, wrapper);
			}
		}

		/// <summary>
		/// Updates are queued here rather than applied at once; HandlePlayerUpdate does the
		/// parsing.
		/// </summary>
		public void EnquePlayerUpdate(EventData data)
		{
			m_UpdateHandlerQueue.Enque(data);
		}

		private void HandlePlayerUpdate(EventData data)
		{
			PacketContainerFlags packetContainerFlags = PacketContainerFlags.All;
			bool hasPosition = true;
			Vector3 playerPosition = Vector3.zero;
			using (MemoryStream input = new MemoryStream((byte[])data.Parameters[EventPayloadKey]))
			{
				using (BinaryReader binaryReader = new BinaryReader(input))
				{
					float timeStamp = binaryReader.ReadSingle();
					// A timestamp lower than the last accepted one drops the whole batch, while an
					// equal one is accepted; for example after 12.5, a packet stamped 12.4 is
					// ignored.
					if (timeStamp < m_LastTimeStamp)
					{
						Debug.LogError("Old TImestamp, throwingf!");
						return;
					}
					m_LastTimeStamp = timeStamp;
					byte playerCount = binaryReader.ReadByte();
					for (int i = 0; i < playerCount; i++)
					{
						byte playerIndex = binaryReader.ReadByte();
						packetContainerFlags = (PacketContainerFlags)binaryReader.ReadByte();
						// Position is present when its flag is set or the flags equal All.
						hasPosition = packetContainerFlags.HasFlag(PacketContainerFlags.PlayerPosition) || packetContainerFlags == PacketContainerFlags.All;
						DrivingState drivingState = (DrivingState)binaryReader.ReadByte();
						// Every driving field is read before the player lookup, so the stream
						// stays aligned even when the player is unknown, local or carless.
						if ((drivingState & DrivingState.Driving) == DrivingState.Driving)
						{
							Vector3 position = default(Vector3);
							position.x = binaryReader.ReadSingle();
							position.y = binaryReader.ReadSingle();
							position.z = binaryReader.ReadSingle();
							Quaternion rotation = default(Quaternion);
							byte rotationByte = binaryReader.ReadByte();
							if (rotationByte >= 4)
							{
								rotation = NetworkOptimizationHelper.ConstructQuaternion(rotationByte);
							}
							else
							{
								rotation = NetworkOptimizationHelper.ConstructQuaternion(rotationByte, binaryReader.ReadBytes(6));
							}
							Vector3 dir = NetworkOptimizationHelper.ConstructDirection(binaryReader.ReadBytes(3));
							Vector2 eulerAngles = default(Vector2);
							eulerAngles.x = binaryReader.ReadSingle();
							eulerAngles.y = binaryReader.ReadSingle();
							CarDrivingState carInput = (CarDrivingState)binaryReader.ReadByte();
							TABGPlayerClient tABGPlayerClient = FindAlivePlayer(playerIndex);
							if (tABGPlayerClient != null && tABGPlayerClient != LocalPlayer)
							{
								TABGCarClient currentCar = tABGPlayerClient.CurrentCar;
								if (currentCar == null)
								{
									if (tABGPlayerClient.GroupIndex != LocalPlayer.GroupIndex)
									{
										Debug.LogError("Got CarUpdate but players TABG Car is null, did not seatCommand RUN!??");
									}
								}
								else
								{
									tABGPlayerClient.UpdateRotation(eulerAngles);
									Car carReference = currentCar.CarReference;
									// With no car object, only the player's position is updated
									// from the car data.
									if (carReference == null)
									{
										if (tABGPlayerClient.GroupIndex != LocalPlayer.GroupIndex)
										{
											Debug.LogError("Got CarUpdate but players car is null!");
										}
										tABGPlayerClient.UpdatePosition(position);
									}
									else
									{
										carReference.NetworkUpdate(position, rotation, dir, carInput);
									}
								}
							}
							continue;
						}
						if (hasPosition)
						{
							playerPosition.x = binaryReader.ReadSingle();
							playerPosition.y = binaryReader.ReadSingle();
							playerPosition.z = binaryReader.ReadSingle();
						}
						Vector2 playerRotation;
						bool sprinting;
						Vector3 movementDirection;
						byte type;
						// Slow entries carry just a yaw after the optional position; the rest of
						// the player's rotation is kept from its current value.
						if (drivingState != DrivingState.Slow)
						{
							playerRotation.x = binaryReader.ReadSingle();
							playerRotation.y = binaryReader.ReadSingle();
							sprinting = binaryReader.ReadBoolean();
							movementDirection = NetworkOptimizationHelper.ConstructDirection(binaryReader.ReadBytes(3));
							type = binaryReader.ReadByte();
						}
						else
						{
							TABGPlayerClient slowPlayer = FindAlivePlayer(playerIndex);
							// The yaw is read before the skip check so the next entry starts at
							// the right byte.
							float yRotation = binaryReader.ReadSingle();
							if (slowPlayer == null || playerIndex == LocalPlayer.PlayerIndex)
							{
								continue;
							}
							playerRotation = slowPlayer.PlayerRotation;
							playerRotation.y = yRotation;
							if (hasPosition)
							{
								slowPlayer.UpdatePosition(playerPosition);
							}
							slowPlayer.UpdateRotation(playerRotation);
							continue;
						}
						TABGPlayerClient player = FindAlivePlayer(playerIndex);
						if (player != null && player != LocalPlayer)
						{
							if (player.PlayerObject == null)
							{
								// A known player with no object is respawned 0.9387 below the
								// received position, e.g. y 10 becomes 9.0613, under its current
								// index and health.
								RespawnPlayer(player, player.Health, playerPosition + Vector3.up * -0.9387f, player.PlayerIndex);
							}
							if ((drivingState & DrivingState.None) == 0)
							{
								if (!hasPosition)
								{
									// Without a position in the packet, the player's current
									// position is reapplied instead.
									playerPosition = player.PlayerPosition;
								}
								player.UpdatePosition(playerPosition);
								player.UpdateMovementDirection(movementDirection);
								player.UpdateMovementType(type);
							}
							player.UpdateRotation(playerRotation);
							// The boolean read as sprinting is passed to ChangeAimDownSightState.
							player.ChangeAimDownSightState(sprinting);
							NetworkPlayer networkPlayerHandler = player.NetworkPlayerHandler;
							// Bit 7 of the movement type byte triggers a jump.
							if (networkPlayerHandler != null && type.IsBitSet(7))
							{
								networkPlayerHandler.NetworkJump();
							}
						}
					}
					// After all players, a car count follows; each car carries index, position and
					// a rotation in the same 1-or-7-byte form, applied with zero direction and no
					// input.
					byte carCount = binaryReader.ReadByte();
					for (int j = 0; j < carCount; j++)
					{
						int carIndex = binaryReader.ReadInt32();
						Vector3 carPosition = default(Vector3);
						carPosition.x = binaryReader.ReadSingle();
						carPosition.y = binaryReader.ReadSingle();
						carPosition.z = binaryReader.ReadSingle();
						Quaternion carRotation = default(Quaternion);
						byte carRotationByte = binaryReader.ReadByte();
						if (carRotationByte >= 4)
						{
							carRotation = NetworkOptimizationHelper.ConstructQuaternion(carRotationByte);
						}
						else
						{
							carRotation = NetworkOptimizationHelper.ConstructQuaternion(carRotationByte, binaryReader.ReadBytes(6));
						}
						TABGCarClient carClient = m_Cars.Find((TABGCarClient c) => c.CarIndex == carIndex);
						Car carReference2 = carClient != null ? carClient.CarReference : null;
						if (carReference2 == null)
						{
							Debug.LogError("Recieving temporary car update but cannot find car: " + carIndex);
						}
						else
						{
							carReference2.NetworkUpdate(carPosition, carRotation, Vector3.zero, CarDrivingState.None);
						}
					}
				}
			}
		}
	}
}
