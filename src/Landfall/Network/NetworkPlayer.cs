/*
 * Connects one player character in the scene to the networking layer. On the owning client, Update
 * adds up frame time and, about ten times a second, samples input, hip position, look rotation,
 * car state and shots, then sends them through the PhotonServerHandler. On remote copies, Update
 * and LateUpdate pull the ragdoll's rigidbodies toward the position, rotation and movement flags
 * held in the TABGPlayerClient record. The public methods either take events from the server and
 * pass them to sibling components (damage, healing, curses, seats, weapons, effects, revives) or
 * forward local requests to the manager. GetControl has to run first, because it assigns the
 * record and the manager and sets m_inited, which gates both update loops.
 */
namespace Landfall.Network
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using FMODUnity;
	using UnityEngine;
	using UnityEngine.PostProcessing;

	public class NetworkPlayer : MonoBehaviour
	{
		/// <summary>
		/// Number of state messages per second from the owning client. Awake turns this into
		/// m_SendRate = 1 / 10 = 0.1 seconds between sends.
		/// </summary>
		private readonly int MSG_PER_SECOND = 10;
		[SerializeField]
		private bool m_SIMULATE;
		public bool IsDev => this.m_Player.IsDev;
		/// <summary>
		/// Seconds between sends. TickSendCounter compares m_Counter against this value, and
		/// m_SendPackages is toggled by HaltNetwork and OpenNetwork.
		/// </summary>
		private float m_SendRate;
		private bool m_SendPackages = true;
		private float m_Counter;
		private Vector3 m_Position;
		public Transform m_Hip;
		public Transform m_Head;
		private Transform m_Yrot;
		private Transform m_Xrot;
		private Transform m_SpectateHaxRotator;
		/// <summary>
		/// ApplyRemoteUpdates sets these interpolation rates every frame: 1 and 1 while skydiving,
		/// otherwise 5 for the vertical axis and 10 for the horizontal axes.
		/// </summary>
		private float m_LerpSpeedY;
		private float m_LerpSpeedXZ;
		[SerializeField]
		private float m_positionCheckTime = 0.5f;
		private PhotonServerHandler m_NetworkManager;
		public TABGPlayerClient m_Player;
		/// <summary>
		/// Copied from the player record in GetControl. It identifies this entity in the damage and
		/// effect messages sent to the manager.
		/// </summary>
		private byte m_Index;
		private HasControl m_ControlObject;
		private InteractionHandler m_PickupHandler;
		private InputHandler m_InputHandler;
		private PlayerDeath m_PlayerDeath;
		private Resurection m_Resurection;
		private DefuseBombBehaviour m_DefuseBombBehaviour;
		private TABGChat m_ChatHandler;
		private InteractionHandler m_InteractionHandler;
		private WeaponHandler m_Weaponhandler;
		private CharacterGearHandler m_GearHandler;
		private Healing m_Healing;
		private Standing m_Standing;
		/// <summary>
		/// Filled in Start. A body's position in this array is the byte index stamped on its
		/// RigidBodyIndex, and GetRigidBody and Addforce look bodies up by that index.
		/// </summary>
		private Rigidbody[] m_Rigidbodies;
		private Transform m_Camera;
		private CurseHandler m_CurseHandler;
		private PlayCatchphrase m_CatchPhrasePlayer;
		private PlayerEffects m_PlayerEffects;
		/// <summary>
		/// Keyed by each transmitter's position in the GetComponentsInChildren result. Incoming
		/// packages are routed by this byte, so the routing depends on the order of the child
		/// hierarchy.
		/// </summary>
		private Dictionary<byte, NetworkPackageTransmitter> m_PlayerNetworkPackageTransmitters;
		private Sitting m_Sitting;
		private Car m_CurrentCar;
		private Seat m_CurrentSeat;
		/// <summary>
		/// Set and cleared only by Sit. While m_IsInsideCar is true, SendUpdate sends car and
		/// passenger updates instead of player movement, and remote copies stop pulling the hip
		/// toward the record.
		/// </summary>
		private bool m_IsDriving;
		private bool m_IsInsideCar;
		/// <summary>
		/// Gates Update and LateUpdate. GetControl, the simulate branch of Start and GetRevived set
		/// it; OnDamaged clears it when the player ends up dead.
		/// </summary>
		private bool m_inited;
		private bool m_HasControl;
		private bool m_IsSkydiving;
		private bool m_IsSpectatingThis;
		/// <summary>
		/// Set by StartRegHealth. Cleared by any damage and by Update once health reaches 100.
		/// </summary>
		private bool m_ReggingHealth;
		/// <summary>
		/// These two fields carry a full-auto burst across sends. HandleShooting sets them on
		/// FullAutoStart and reads them back to count the shots fired when it sends FullAutoStop.
		/// </summary>
		private bool m_IsCurrentlyFullAuto;
		private int m_AmmoWhenStartedFullAuto;
		/// <summary>
		/// The last blessing triple sent to the server, used by ClientRequestChangeBlessings to
		/// skip unchanged sends. It starts as the default (0, 0, 0).
		/// </summary>
		private (int, int, int) m_LastBlessings;
		[SerializeField]
		private int m_chunkX;
		[SerializeField]
		private int m_chunkY;
		/// <summary>
		/// Set by IgnoreRemotePositionForSeconds. While m_IgnorePosition is true,
		/// ApplyRemoteUpdates stops moving the body, and it turns the flag off once Time.time
		/// passes m_IgnoreTimeStamp.
		/// </summary>
		private bool m_IgnorePosition;
		private Vector3 m_IgnorePos;
		private float m_IgnoreDistance;
		private float m_IgnoreTimeStamp;

		public byte Index => this.m_Index;

		private void Awake()
		{
			this.m_SendRate = 1f / (float) this.MSG_PER_SECOND;
			// References are collected before listeners are added, because InitListeners
			// subscribes to events on the handlers found here.
			this.InitReferences();
			this.InitPackageTransmitters();
			this.InitListeners();
		}

		private void Start()
		{
			if (this.m_SIMULATE)
			{
				// Simulate mode takes its record from the simulation controller, gives up input
				// control and subscribes a separate damage handler, so nothing goes through a
				// PhotonServerHandler.
				this.m_Player = SimulateMovementController.LocalPlayer;
				base.GetComponent<HasControl>().ChangeControl(false);
				this.m_inited = true;
				this.m_HasControl = false;
				this.m_PlayerDeath.AddOnDamageEvent(new Action<Vector3, ForceWrapper, byte, bool>(this.OnSimulatedDamaged));
			}
			// Runs in Start and not in Awake because it reads m_Player.PlayerIndex, so m_Player
			// must already be assigned by this point.
			this.InitRigidbodies();
		}

		private void InitReferences()
		{
			// Each lookup below dereferences its result immediately. If the hierarchy lacks a Hip,
			// Head, look component or PlayerCamera, Awake fails with a null reference.
			this.m_Hip = base.GetComponentInChildren<Hip>().transform;
			this.m_Head = base.GetComponentInChildren<Head>().transform;
			this.m_Yrot = base.transform.GetComponentInChildren<global::TABG.MouseYLook>().transform;
			this.m_Xrot = base.transform.GetComponentInChildren<global::TABG.RotateByMouseInput>().transform;
			// The true argument includes inactive children, because the camera object may be
			// inactive until EnableCamera activates it.
			this.m_Camera = base.transform.GetComponentInChildren<PlayerCamera>(true).transform;
			this.m_SpectateHaxRotator = base.transform.FindChildRecursively("SpectateHaxRotator");
			// m_PickupHandler and m_InteractionHandler refer to the same InteractionHandler. One
			// is used for pickups and the other for throws.
			this.m_PickupHandler = base.GetComponent<InteractionHandler>();
			this.m_InputHandler = base.GetComponent<InputHandler>();
			this.m_PlayerDeath = base.GetComponent<PlayerDeath>();
			this.m_Sitting = base.GetComponent<Sitting>();
			this.m_Resurection = base.GetComponent<Resurection>();
			this.m_ChatHandler = base.GetComponent<TABGChat>();
			this.m_InteractionHandler = base.GetComponent<InteractionHandler>();
			this.m_Weaponhandler = base.GetComponent<WeaponHandler>();
			this.m_GearHandler = base.GetComponent<CharacterGearHandler>();
			this.m_Healing = base.GetComponent<Healing>();
			this.m_Standing = base.GetComponent<Standing>();
			this.m_ControlObject = base.GetComponent<HasControl>();
			this.m_CurseHandler = base.GetComponent<CurseHandler>();
			this.m_DefuseBombBehaviour = base.gameObject.FetchComponent<DefuseBombBehaviour>();
			this.m_CatchPhrasePlayer = base.GetComponentInChildren<PlayCatchphrase>();
			this.m_PlayerEffects = base.GetComponentInChildren<PlayerEffects>();
		}

		private void InitPackageTransmitters()
		{
			this.m_PlayerNetworkPackageTransmitters = new Dictionary<byte, NetworkPackageTransmitter>();
			// Each transmitter is given its array position as its byte id and is stored under that
			// same key, so RecieveTransmittedPackage can find it again.
			var componentsInChildren = base.GetComponentsInChildren<NetworkPackageTransmitter>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				NetworkPackageTransmitter networkPackageTransmitter = componentsInChildren[i];
				networkPackageTransmitter.Init((byte) i);
				this.m_PlayerNetworkPackageTransmitters.Add((byte) i, networkPackageTransmitter);
			}
		}

		private void DisableUnwantedThings()
		{
			// Called only for remote players, from GetControl. It disables IgnoreLocalAxis under
			// the yaw object, including when that object is inactive.
			IgnoreLocalAxis componentInChildren = this.m_Xrot.GetComponentInChildren<IgnoreLocalAxis>(true);
			if (componentInChildren)
			{
				componentInChildren.enabled = false;
			}
		}

		private void InitRigidbodies()
		{
			// The loop stamps every child Rigidbody with this player's index and its own byte
			// position, so a remote hit can name a body by (player, bone) and GetRigidBody can
			// resolve it.
			var componentsInChildren = base.GetComponentsInChildren<Rigidbody>();
			int num = componentsInChildren.Length;
			this.m_Rigidbodies = new Rigidbody[num];
			for (byte b = 0; b < num; b += (byte) 1)
			{
				Rigidbody rigidbody = componentsInChildren[(int) b];
				rigidbody.gameObject.FetchComponent<RigidBodyIndex>().Init(this.m_Player.PlayerIndex, b);
				this.m_Rigidbodies[(int) b] = rigidbody;
			}
		}

		private void InitListeners()
		{
			// Weapon switches, gear attachment and player effects raise events that are routed to
			// OnWeaponChanged, OnChangedGear and SendMiscEffect.
			this.m_Weaponhandler.AddOnChangedWeaponAction(new Action<Pickup.EquipSlots>(this.OnWeaponChanged));
			this.m_GearHandler.AddOnAttachedGearAction(new Action(this.OnChangedGear));
			this.m_PlayerEffects.AddEffectNetworkAction(new Action<PlayerEffectType, float, float>(this.SendMiscEffect));
		}

		/// <summary>
		/// Called by the manager once per spawned player. The control flag decides whether this
		/// copy sends state (local owner) or applies received state (remote).
		/// </summary>
		public void GetControl(PhotonServerHandler manager, bool control, TABGPlayerClient player)
		{
			this.m_Player = player;
			this.m_Index = this.m_Player.PlayerIndex;
			this.m_ControlObject.ChangeControl(control);
			this.m_NetworkManager = manager;
			this.m_inited = true;
			this.m_HasControl = control;
			// Every damage event on this body is reported to the server through OnDamaged, for
			// both local and remote copies.
			this.m_PlayerDeath.AddOnDamageEvent(new Action<Vector3, ForceWrapper, byte, bool>(this.OnDamaged));
			base.GetComponent<Player>().Initialize(control);
			// Remote copies lose local-axis correction and visual control, so that their camera
			// and first-person visuals stay inactive.
			if (!control)
			{
				this.DisableUnwantedThings();
				this.m_ControlObject.ChangeVisualControl(false);
			}
			// Reapplies the curses and blessings already stored on the record, without visuals, so
			// a late-joining copy matches the server.
			this.UpdatedCurses();
			base.gameObject.FetchComponent<NetworkOwner>().Init(player.PlayerIndex, base.transform);
		}

		private void Update()
		{
			if (!this.m_inited)
			{
				return;
			}
			// The owner only sends state and remote copies only apply it. The health regeneration
			// below runs in both cases.
			if (this.m_HasControl)
			{
				this.TickSendCounter();
			}
			else
			{
				this.ApplyRemoteUpdates();
			}
			if (this.m_ReggingHealth)
			{
				// Regenerates 2.5 health per second. At 60 fps, deltaTime is about 0.0167, so each
				// frame adds about 0.042 and going from 0 to 100 takes 40 seconds. The flag is
				// cleared on the first frame health is already at or above 100.
				float num = this.m_Player.Health;
				if (num >= 100f)
				{
					num = 100f;
					this.m_ReggingHealth = false;
					return;
				}
				num += 2.5f * Time.deltaTime;
				this.m_Player.UpdateHealth(num);
				this.m_PlayerDeath.AssignNewHealth(num, true);
			}
		}

		public void ClientRequestCleanseCurse(Curse curseToCleanse, int cost)
		{
			this.m_NetworkManager.ClientRequestCleanseCurse(curseToCleanse, cost);
		}

		public void ClientRequestRespawnTeamMate(TABGPlayerClient player, int cost)
		{
			this.m_NetworkManager.ClientRequestRespawnTeamMate(player, cost);
		}

		public void ClientRequestSummonBlessing(int clickedBlessingIndex, Curse lastClickedBlessing, int cost)
		{
			this.m_NetworkManager.ClientRequestSummonBlessing(clickedBlessingIndex, lastClickedBlessing, cost);
		}

		public void RemoveCurse(Curse curse)
		{
			// The third ApplyCurse argument is true for curses and false for blessings throughout
			// this class. The second controls visuals and the last is the blessing slot.
			this.m_CurseHandler.RemoveCurse(curse, true);
		}

		public void AddCurse(Curse curse)
		{
			this.m_CurseHandler.ApplyCurse(curse, true, true, 0);
		}

		public void AddBlessing(byte index, Curse curse)
		{
			this.m_CurseHandler.ApplyCurse(curse, true, false, index);
		}

		public void AddCurse(int curse, bool visual = true)
		{
			this.m_CurseHandler.ApplyCurse(CurseDatabase.Instance.GetCurseDataEntry(curse).curse, visual, true, 0);
		}

		public void AddBlessing(int index, int blessing, bool visual = true)
		{
			// A negative id marks an empty slot (ClientRequestChangeBlessings sends -1 for empty),
			// so nothing is applied.
			if (blessing < 0)
			{
				return;
			}
			// A blessing id is a loot index. Its Curse is read from the BlessingPickup on that
			// entry's pickup prefab.
			this.m_CurseHandler.ApplyCurse(LootDatabase.Instance.GetDataEntry(blessing).pickup.GetComponent<BlessingPickup>().currentBlessing, visual, false, index);
		}

		private void UpdatedCurses()
		{
			foreach (int num in this.m_Player.GetCurses())
			{
				this.AddCurse(num, false);
			}
			// Exactly three blessing slots are read, so GetBlessings has to return at least three
			// entries, using negative values for empty slots.
			int[] blessings = this.m_Player.GetBlessings();
			for (int i = 0; i < 3; i++)
			{
				this.AddBlessing(i, blessings[i], false);
			}
		}

		public void DoEffect(PlayerEffect effect, float multiplier)
		{
			// Only Taser effects are forwarded, as WeaponEffect.Tase scaled by the multiplier.
			// Every other effect type is ignored.
			Taser taser = effect as Taser;
			if ((object) taser != null)
			{
				WeaponEffect w = WeaponEffect.Tase;
				this.m_NetworkManager.ClientDoEffect(this.m_Index, w, multiplier);
				return;
			}
		}

		public void RecieveTransmittedPackage(byte transmitterIndex, byte[] data)
		{
			// An index that InitPackageTransmitters did not register is logged and the data is
			// dropped.
			if (!this.m_PlayerNetworkPackageTransmitters.ContainsKey(transmitterIndex))
			{
				Debug.Log("Player does not contain treansmitter index: " + transmitterIndex);
				return;
			}
			this.m_PlayerNetworkPackageTransmitters[transmitterIndex].OnDataRecieved(data);
		}

		public void ShowChatMessage(string message)
		{
			this.m_ChatHandler.NetworkShowChatMessage(message);
		}

		public void UpdateFireState(FiringMode mode, ShootDirectionWrapper wrap)
		{
			this.m_InputHandler.NetworkShoot(mode, wrap);
		}

		private void OnDamaged(Vector3 dir, ForceWrapper forceWrap, byte specificAttacker = 255, bool dontReturnToSender = false)
		{
			// The health that gets reported depends on state. If it is at or below zero while
			// already downed, 1 is sent; otherwise the real value is sent. For example, -12 before
			// downing sends -12 and then runs Kill, while -12 when already down sends 1.
			float health = this.m_PlayerDeath.health;
			float f;
			if (health <= 0f)
			{
				f = (this.m_PlayerDeath.isDown ? 1f : health);
			}
			else
			{
				f = health;
			}
			this.m_NetworkManager.DamageEntity(this.m_Index, f, dir, forceWrap, specificAttacker, dontReturnToSender);
			// Any damage stops regeneration that is in progress.
			this.m_ReggingHealth = false;
			// Kill(false) only runs on the transition from standing to zero health. Its result is
			// either dead, which stops both update loops, or downed, which updates the record and
			// shows a message.
			if (health <= 0f && !this.m_PlayerDeath.isDown)
			{
				this.m_PlayerDeath.Kill(false);
				if (this.m_PlayerDeath.dead)
				{
					this.m_inited = false;
					return;
				}
				if (this.m_PlayerDeath.isDown)
				{
					this.m_Player.Down();
					if (this.m_HasControl)
					{
						// 255 is the default meaning "no specific attacker", in which case the
						// owner is told that they downed themselves.
						if (specificAttacker != 255)
						{
							TABGPlayerClient player = this.m_NetworkManager.GetPlayer(specificAttacker);
							this.m_NetworkManager.ShowDownEvent("YOU WERE DOWNED BY " + player.PlayerName);
							return;
						}
						this.m_NetworkManager.ShowDownEvent("YOU DOWNED: YOURSELF!");
						return;
					}
					else
					{
						// When a remote copy gets downed, the local screen shows that player's
						// name.
						this.m_NetworkManager.ShowDownEvent("YOU DOWNED: " + this.m_Player.PlayerName);
					}
				}
			}
		}

		/// <summary>
		/// Damage handler used in simulate mode. It reads the current health and sends nothing to a
		/// server.
		/// </summary>
		private void OnSimulatedDamaged(Vector3 dir, ForceWrapper wrapper, byte specificAttacker, bool dontReturnToSender)
		{
			float health = this.m_PlayerDeath.health;
		}

		public void IgnoreRemotePositionForSeconds(Vector3 pos, float distance, float time)
		{
			// Stores the position, the distance and an absolute expiry time. ApplyRemoteUpdates
			// compares Time.time against that expiry every frame.
			this.m_IgnorePosition = true;
			this.m_IgnorePos = pos;
			this.m_IgnoreDistance = distance;
			this.m_IgnoreTimeStamp = Time.time + time;
		}

		private void ApplyRemoteUpdates()
		{
			// If no package has arrived for more than 0.2 seconds, this copy keeps its last state
			// instead of applying stale data.
			if (this.m_Player.TimeSinceLastPackage() > 0.2f)
			{
				return;
			}
			if (Time.time > this.m_IgnoreTimeStamp)
			{
				this.m_IgnorePosition = false;
			}
			Vector2 playerRotation = this.m_Player.PlayerRotation;
			Vector2 vector = new Vector2(playerRotation.x, playerRotation.y);
			// x is pitch, applied to the local X of the pitch object, and y is yaw, applied to the
			// world Y of the yaw object. This matches how SendUpdate packs the rotation.
			this.m_Yrot.localEulerAngles = new Vector3(vector.x, 0f, 0f);
			this.m_Xrot.eulerAngles = new Vector3(0f, vector.y, 0f);
			bool isADS = this.m_Player.IsADS;
			this.m_InputHandler.ChangeADSState(isADS);
			// In a car, only look and ADS are applied, because the car carries the body.
			if (this.m_IsInsideCar)
			{
				return;
			}
			if (this.m_IsSkydiving)
			{
				this.m_LerpSpeedY = 1f;
				this.m_LerpSpeedXZ = 1f;
			}
			else
			{
				this.m_LerpSpeedY = 5f;
				this.m_LerpSpeedXZ = 10f;
			}
			if (this.m_IgnorePosition)
			{
				return;
			}
			// Horizontal and vertical movement are interpolated separately and recombined. With
			// deltaTime 0.02 on foot, t is 0.2 for XZ and 0.1 for Y, so a hip at (0,0,0) with
			// target (10,2,0) gives an offset b of (2, 0.2, 0).
			Vector3 a = Vector3.Lerp(this.m_Hip.position, this.m_Player.PlayerPosition, Time.deltaTime * this.m_LerpSpeedXZ);
			Vector3 a2 = Vector3.Lerp(this.m_Hip.position, this.m_Player.PlayerPosition, Time.deltaTime * this.m_LerpSpeedY);
			Vector3 b = new Vector3(a.x, a2.y, a.z) - this.m_Hip.position;
			bool simulate = this.m_SIMULATE;
			// In simulate mode a downed body is left where it is. Otherwise every child Rigidbody
			// is moved by the same offset, which keeps the ragdoll's shape.
			if (!simulate || !this.m_PlayerDeath.isDown)
			{
				var componentsInChildren = base.GetComponentsInChildren<Rigidbody>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					Rigidbody rigidbody = componentsInChildren[i];
					rigidbody.MovePosition(rigidbody.position + b);
				}
			}
			// Same bit layout as SendUpdate: bit 0 forward, 1 backward, 2 strafe, 3 sprint, 4
			// crouch, 5 prone, 6 GMode. Bit 7 (jump) is not read here.
			byte movementType = this.m_Player.MovementType;
			bool forwards = movementType.IsBitSet(0);
			bool backwards = movementType.IsBitSet(1);
			bool strafing = movementType.IsBitSet(2);
			bool sprint = movementType.IsBitSet(3);
			bool crouch = movementType.IsBitSet(4);
			bool prone = movementType.IsBitSet(5);
			bool gMode = movementType.IsBitSet(6);
			this.m_InputHandler.SetMovementFlags(forwards, backwards, strafing, sprint, crouch, prone, gMode);
			Vector3 movementDirection = this.m_Player.MovementDirection;
			this.m_InputHandler.ChangeMovementVector(movementDirection * 1.2f);
		}

		private void LateUpdate()
		{
			// Applies only to remote copies. In a car, the record follows the hip. On foot, a
			// large gap is closed in a single step after the smooth pull in Update.
			if (!this.m_inited)
			{
				return;
			}
			if (!this.m_HasControl)
			{
				if (this.m_IsInsideCar)
				{
					this.m_Player.UpdatePosition(this.m_Hip.position);
					return;
				}
				if (this.m_Player.TimeSinceLastPackage() > 0.2f)
				{
					return;
				}
				float num = Vector3.Distance(this.m_Hip.position, this.m_Player.PlayerPosition);
				// The snap threshold is 5 units on foot and 50 while skydiving. For example, a hip
				// 7 units from its target on foot is shifted the full 7 units in one frame.
				if (num > (this.m_IsSkydiving ? 50f : 5f))
				{
					Vector3 b = this.m_Player.PlayerPosition - this.m_Hip.position;
					var componentsInChildren = base.GetComponentsInChildren<Rigidbody>();
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						Rigidbody rigidbody = componentsInChildren[i];
						rigidbody.MovePosition(rigidbody.position + b);
					}
				}
			}
		}

		public void RequestSummonBlessing(int index, Curse blessing)
		{
			// Fixed cost of 1. Passing a null player to the respawn request below also uses a cost
			// of 1.
			this.m_NetworkManager.ClientRequestSummonBlessing(index, blessing, 1);
		}

		public void RequestSummonFriendsBackToLife()
		{
			this.m_NetworkManager.ClientRequestRespawnTeamMate(null, 1);
		}

		public void ClientRequestChangeBlessings()
		{
			int blessingIndex = -1;
			int blessingIndex2 = -1;
			int blessingIndex3 = -1;
			// Reads the three blessing slots of the local player's inventory, using -1 for an
			// empty slot, and contacts the server only when the triple differs from the last one
			// sent.
			Inventory inventory = Player.localPlayer.m_inventory;
			Pickup equipmentInSlot = inventory.GetEquipmentInSlot(Pickup.EquipSlots.BlessingSlot01);
			if (equipmentInSlot)
			{
				blessingIndex = equipmentInSlot.m_itemIndex;
			}
			equipmentInSlot = inventory.GetEquipmentInSlot(Pickup.EquipSlots.BlessingSlot02);
			if (equipmentInSlot)
			{
				blessingIndex2 = equipmentInSlot.m_itemIndex;
			}
			equipmentInSlot = inventory.GetEquipmentInSlot(Pickup.EquipSlots.BlessingSlot03);
			if (equipmentInSlot)
			{
				blessingIndex3 = equipmentInSlot.m_itemIndex;
			}
			(int, int, int) blessings = (blessingIndex, blessingIndex2, blessingIndex3);
			if (blessings == this.m_LastBlessings)
			{
				return;
			}
			this.m_LastBlessings = blessings;
			this.m_NetworkManager.ClientRequestChangeBlessings(blessingIndex, blessingIndex2, blessingIndex3);
		}

		public void RequestThrow(int index, int count, Vector3 pos, Vector3 rot)
		{
			// Only the owning client may request throws, drops, pickups, effects and seats; remote
			// copies return without sending.
			if (!this.m_HasControl)
			{
				return;
			}
			this.m_NetworkManager.ClientRequestThrow(index, count, pos, rot);
		}

		public void RequestDrop(int index, int count, Vector3 pos)
		{
			if (!this.m_HasControl)
			{
				return;
			}
			this.m_NetworkManager.ClientRequestDrop(index, count, pos);
		}

		public void RequestNewHealthState(float health)
		{
			this.m_NetworkManager.RequestNewHealthState(health, this.m_Player.PlayerIndex);
		}

		public void RequestPickUp(Pickup gun, byte slot)
		{
			if (!this.m_HasControl)
			{
				return;
			}
			this.m_NetworkManager.ClientRequestPickUp(gun, slot);
		}

		public void SendEffect(WeaponEffect w)
		{
			if (!this.m_HasControl)
			{
				return;
			}
			this.m_NetworkManager.ClientDoEffect(this.m_Index, w, 0f);
		}

		public void SendMiscEffect(PlayerEffectType index, float amount, float duration)
		{
			// Not gated on control, because it is wired to PlayerEffects events in InitListeners
			// and forwards the effect type as a byte.
			Debug.Log("Sending misc effect: " + index);
			this.m_NetworkManager.ClientDoMiscEffect(this.m_Index, (byte) index, amount, duration);
		}

		public void SendCatchPhrase(int currentVoice, int w1, int w2, int w3, float pitch)
		{
			this.m_NetworkManager.SendCatchPhrase(currentVoice, w1, w2, w3, pitch);
		}

		public void HandleCatchPhrase(int currentVoice, int w1, int w2, int w3, float pitch)
		{
			this.m_CatchPhrasePlayer.RecieveCatchPhraseToPlay(currentVoice, w1, w2, w3, pitch);
		}

		public void PickupWeapon(Pickup gun, byte slot)
		{
			// The slot byte is cast straight to EquipSlots, and -1 is passed as the final
			// argument.
			this.m_PickupHandler.PickUp(gun, true, (Pickup.EquipSlots) slot, -1);
		}

		public void Sit(Seat s, SeatAction a, Vector3 carPosExtra, Quaternion carRotExtra)
		{
			// GetIn requires a seat and fills in the car state. The occupant counts as the driver
			// exactly when the seat has an inputHandler. GetOut clears all four fields. Any other
			// action leaves them as they are, and NetworkForceSit runs for every action.
			if (a == SeatAction.GetIn)
			{
				if (s == null)
				{
					throw new Exception("Player wants to sit in a null seat!");
				}
				this.m_IsInsideCar = true;
				this.m_CurrentSeat = s;
				this.m_CurrentCar = s.GetComponentInParent<Car>();
				this.m_IsDriving = (s.inputHandler != null);
			}
			else if (a == SeatAction.GetOut)
			{
				this.m_CurrentCar = null;
				this.m_IsDriving = false;
				this.m_IsInsideCar = false;
				this.m_CurrentSeat = null;
			}
			this.m_Sitting.NetworkForceSit(s, a);
		}

		private void AdjustCar(Vector3 carPos, Quaternion carRot)
		{
			// m_CurrentCar has to be set, meaning the player is seated. The root is realigned with
			// its rig first, so the new pose is applied to a consistent hierarchy.
			Component component = this.m_CurrentCar;
			this.ResetCar();
			component.transform.position = carPos;
			component.transform.rotation = carRot;
		}

		private void ResetCar()
		{
			// Children are copied into an array before detaching, because SetParent changes
			// childCount and the child indices. Detaching keeps their world poses while the root
			// jumps to the mainRig pose, and they are then reattached under the moved root.
			Transform[] array = new Transform[this.m_CurrentCar.transform.childCount];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.m_CurrentCar.transform.GetChild(i);
			}
			for (int j = 0; j < array.Length; j++)
			{
				array[j].SetParent(null, true);
			}
			this.m_CurrentCar.transform.position = this.m_CurrentCar.mainRig.position;
			this.m_CurrentCar.transform.rotation = this.m_CurrentCar.mainRig.rotation;
			for (int k = 0; k < array.Length; k++)
			{
				array[k].SetParent(this.m_CurrentCar.transform, true);
			}
		}

		private void TickSendCounter()
		{
			// The counter only resets inside SendUpdate. While sending is halted, or while the
			// player is dead, it keeps growing, so a send is attempted every frame until one goes
			// through.
			this.m_Counter += Time.deltaTime;
			if (this.m_Counter >= this.m_SendRate && this.m_SendPackages)
			{
				this.SendUpdate();
			}
		}

		private void SendUpdate()
		{
			if (this.m_PlayerDeath.dead)
			{
				return;
			}
			bool isADS = this.m_InputHandler.IsADS;
			// In a car, the driver also sends the car rig's pose, steering input and drift or horn
			// flags. Every occupant sends a passenger update with look rotation and ADS, and no
			// player position is sent.
			if (this.m_IsInsideCar)
			{
				if (this.m_IsDriving)
				{
					Vector3 refPos = this.m_CurrentCar.mainRig.position;
					Quaternion refRot = this.m_CurrentCar.mainRig.transform.rotation;
					Vector3 inputDirection = this.m_CurrentSeat.inputHandler.inputDirection;
					bool space = this.m_CurrentSeat.inputHandler.space;
					bool pressedH = this.m_CurrentSeat.inputHandler.pressedH;
					CarDrivingState carDrivingState = CarDrivingState.None;
					if (space)
					{
						carDrivingState |= CarDrivingState.TokyoDrift;
					}
					if (pressedH)
					{
						carDrivingState |= CarDrivingState.Honking;
					}
					this.m_NetworkManager.SendCarUpdate(refPos, refRot, inputDirection, carDrivingState);
				}
				Vector2 rot = new Vector2(this.m_Yrot.localEulerAngles.x, this.m_Xrot.rotation.eulerAngles.y);
				this.m_NetworkManager.SendPassangerUpdate(rot, isADS);
				this.HandleShooting();
				this.ResetCounter();
				return;
			}
			Vector3 inputMovementDirection = this.m_InputHandler.inputMovementDirection;
			// Movement flags are packed into one byte. For example, forward + sprint + crouch sets
			// bits 0, 3 and 4 for a value of 1 + 8 + 16 = 25. Bit 7 marks a jump.
			byte b = 0;
			if (this.m_InputHandler.isWalkingForward)
			{
				b = b.SetBit(0);
			}
			if (this.m_InputHandler.isWalkingBackward)
			{
				b = b.SetBit(1);
			}
			if (this.m_InputHandler.isStrafing)
			{
				b = b.SetBit(2);
			}
			if (this.m_InputHandler.isSpringting)
			{
				b = b.SetBit(3);
			}
			if (this.m_InputHandler.isCrouching)
			{
				b = b.SetBit(4);
			}
			if (this.m_InputHandler.isProne)
			{
				b = b.SetBit(5);
			}
			if (this.m_InputHandler.IsGMode)
			{
				b = b.SetBit(6);
			}
			if (this.m_InputHandler.DidJump)
			{
				b = b.SetBit(7);
			}
			// The hip position is written into the record first, so the update and later reads of
			// PlayerPosition carry this frame's position.
			this.m_Player.UpdatePosition(this.m_Hip.position);
			Vector2 rot2 = new Vector2(this.m_Yrot.localEulerAngles.x, this.m_Xrot.eulerAngles.y);
			this.m_NetworkManager.SendPlayerUpdate(this.m_Player.PlayerPosition, rot2, inputMovementDirection, b, isADS);
			this.HandleShooting();
			this.ResetCounter();
		}

		private void HandleShooting()
		{
			// A null wrapper means no new shot since the last check. In that case the method only
			// checks whether a full-auto burst has ended.
			ShootWrapper shootWrapper = this.m_InputHandler.DidShoot();
			if (shootWrapper != null)
			{
				if (shootWrapper.SyncWatcher != null)
				{
					this.m_NetworkManager.AddSyncWatcher(shootWrapper.SyncWatcher);
				}
				// With no weapon in the right hand, a semi shot with item index -1 is sent.
				if (this.m_Weaponhandler.rightWeapon == null)
				{
					this.m_NetworkManager.SendPlayerFireUpdate(FiringMode.Semi, -1, null);
					return;
				}
				int num = (shootWrapper.WeaponType == WeaponType.Ranged) ? this.m_Weaponhandler.rightWeapon.gun.AmmoItemIndex : -1;
				if (shootWrapper.WeaponType == WeaponType.Ranged)
				{
					int currentFireMode = this.m_Weaponhandler.rightWeapon.gun.currentFireMode;
					// Fire mode 0, or any synced shot, sends a payload in a fixed order: 12 bytes
					// for the position as three floats plus the compressed quaternion if there is
					// a direction, then the watcher index in a buffer grown by four bytes, then
					// the bullet effect as one byte. The FiringMode flags tell the receiver which
					// of these parts are present.
					if (currentFireMode == 0 || shootWrapper.SyncWatcher)
					{
						byte[] array = new byte[0];
						if (shootWrapper.HasDirection)
						{
							byte[] array2 = NetworkOptimizationHelper.OptimizeQuaternion(shootWrapper.Direction);
							array = new byte[12 + array2.Length];
							using (MemoryStream memoryStream = new MemoryStream(array))
							{
								using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
								{
									binaryWriter.Write(shootWrapper.Position.x);
									binaryWriter.Write(shootWrapper.Position.y);
									binaryWriter.Write(shootWrapper.Position.z);
									binaryWriter.Write(array2);
								}
							}
						}
						if (shootWrapper.SyncWatcher != null)
						{
							byte[] array3 = new byte[array.Length + 4];
							using (MemoryStream memoryStream2 = new MemoryStream(array3))
							{
								using (BinaryWriter binaryWriter2 = new BinaryWriter(memoryStream2))
								{
									if (array.Length != 0)
									{
										binaryWriter2.Write(array);
									}
									binaryWriter2.Write(shootWrapper.SyncWatcher.WatcherIndex);
								}
							}
							array = array3;
						}
						if (shootWrapper.BulletEffectType != BulletEffect.None)
						{
							byte[] array4 = new byte[array.Length + 4];
							using (MemoryStream memoryStream3 = new MemoryStream(array4))
							{
								using (BinaryWriter binaryWriter3 = new BinaryWriter(memoryStream3))
								{
									if (array.Length != 0)
									{
										binaryWriter3.Write(array);
									}
									binaryWriter3.Write((byte) shootWrapper.BulletEffectType);
								}
							}
							array = array4;
						}
						FiringMode firingMode = FiringMode.Semi;
						if (shootWrapper.HasDirection)
						{
							firingMode |= FiringMode.ContainsDirection;
						}
						if (shootWrapper.SyncWatcher != null)
						{
							firingMode |= FiringMode.WantsToBeSynced;
						}
						if (shootWrapper.BulletEffectType != BulletEffect.None)
						{
							firingMode |= FiringMode.UseBulletEffect;
						}
						this.m_NetworkManager.SendPlayerFireUpdate(firingMode, num, array);
						return;
					}
					if (currentFireMode == 1)
					{
						// Burst mode sends the shot count 3 as a four-byte int from BitConverter,
						// in machine byte order.
						this.m_NetworkManager.SendPlayerFireUpdate(FiringMode.Burst, num, BitConverter.GetBytes(3));
						return;
					}
					// Full auto is announced once, with the effect byte, when it starts. The
					// stored starting count is bullets + 1. For example, 30 left after the first
					// shot stores 31, and stopping with 20 left reports 11 shots.
					if (currentFireMode == 2 && !this.m_IsCurrentlyFullAuto)
					{
						FiringMode firingMode2 = FiringMode.FullAutoStart;
						if (shootWrapper.BulletEffectType != BulletEffect.None)
						{
							firingMode2 |= FiringMode.UseBulletEffect;
						}
						this.m_NetworkManager.SendPlayerFireUpdate(firingMode2, num, new byte[]
						{
							(byte)shootWrapper.BulletEffectType
						});
						this.m_IsCurrentlyFullAuto = true;
						this.m_AmmoWhenStartedFullAuto = this.m_Weaponhandler.rightWeapon.gun.bullets + 1;
						return;
					}
				}
				else if (shootWrapper.WeaponType == WeaponType.Melee)
				{
					this.m_NetworkManager.SendPlayerFireUpdate(FiringMode.Semi, -1, null);
					return;
				}
			}
			else if (this.m_IsCurrentlyFullAuto)
			{
				// The stop message is sent only after fire is released. If the weapon has
				// disappeared by then, the flag stays set and the check repeats on the next send.
				if (this.m_InputHandler.IsHoldingFire)
				{
					return;
				}
				if (this.m_Weaponhandler == null || this.m_Weaponhandler.rightWeapon == null || this.m_Weaponhandler.rightWeapon.gun == null)
				{
					return;
				}
				int ammoItemIndex = this.m_Weaponhandler.rightWeapon.gun.AmmoItemIndex;
				int bullets = this.m_Weaponhandler.rightWeapon.gun.bullets;
				byte[] data = BitConverter.GetBytes(this.m_AmmoWhenStartedFullAuto - bullets);
				this.m_NetworkManager.SendPlayerFireUpdate(FiringMode.FullAutoStop, ammoItemIndex, data);
				this.m_IsCurrentlyFullAuto = false;
			}
		}

		private void ResetCounter()
		{
			this.m_Counter = 0f;
		}

		private void OnChangedGear()
		{
			if (!this.m_HasControl)
			{
				return;
			}
			// Only the owner reports gear, sending every attached gear index.
			int[] allGearIndices = this.m_GearHandler.GetAllGearIndices();
			this.m_NetworkManager.ClientChangeGear(allGearIndices);
		}

		public void RequestHeal(int healItemIndex)
		{
			this.m_NetworkManager.ClientRequestHeal(healItemIndex);
		}

		private void OnWeaponChanged(Pickup.EquipSlots equipSlot)
		{
			if (!this.m_HasControl)
			{
				return;
			}
			// Each of the four slots is sent as an item index, with -1 for empty. The slot byte is
			// normally the switched slot, but with dual wielding it is a combined flag value, and
			// ThrowableSlot is added when switching to slot 2.
			Pickup equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot01);
			int primary = (equipmentInSlot == null) ? -1 : equipmentInSlot.m_itemIndex;
			equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot02);
			int secondary = (equipmentInSlot == null) ? -1 : equipmentInSlot.m_itemIndex;
			equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot03);
			int tertairy = (equipmentInSlot == null) ? -1 : equipmentInSlot.m_itemIndex;
			equipmentInSlot = Player.localPlayer.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.ThrowableSlot);
			int throwable = (equipmentInSlot == null) ? -1 : equipmentInSlot.m_itemIndex;
			byte b = (byte) equipSlot;
			if (this.m_Weaponhandler.isDualWeilding)
			{
				Pickup.EquipSlots equipSlots = Pickup.EquipSlots.WeaponSlot02 | Pickup.EquipSlots.WeaponSlot03;
				if (equipSlot == Pickup.EquipSlots.WeaponSlot02)
				{
					equipSlots |= Pickup.EquipSlots.ThrowableSlot;
				}
				b = (byte) equipSlots;
			}
			List<int> list = new List<int>();
			// Two attachment entries are collected per weapon slot, barrel first, so the list
			// always holds six ints in slot order.
			Pickup.AttatchSlot[] allAttatchedSlots = Player.localPlayer.m_inventory.GetAllAttatchedSlots(Pickup.EquipSlots.WeaponSlot01, out int[] array);
			list.AddRange(this.GetAttachmentsForNetworkSend(array, allAttatchedSlots));
			allAttatchedSlots = Player.localPlayer.m_inventory.GetAllAttatchedSlots(Pickup.EquipSlots.WeaponSlot02, out array);
			list.AddRange(this.GetAttachmentsForNetworkSend(array, allAttatchedSlots));
			allAttatchedSlots = Player.localPlayer.m_inventory.GetAllAttatchedSlots(Pickup.EquipSlots.WeaponSlot03, out array);
			list.AddRange(this.GetAttachmentsForNetworkSend(array, allAttatchedSlots));
			// Only the three weapon slots update the record's weapon type. None and other slots
			// leave it unchanged.
			if (equipSlot != Pickup.EquipSlots.None)
			{
				if (equipSlot != Pickup.EquipSlots.WeaponSlot01)
				{
					if (equipSlot != Pickup.EquipSlots.WeaponSlot02)
					{
						if (equipSlot == Pickup.EquipSlots.WeaponSlot03)
						{
							this.m_Player.ChangeWeaponType(tertairy);
						}
					}
					else
					{
						this.m_Player.ChangeWeaponType(secondary);
					}
				}
				else
				{
					this.m_Player.ChangeWeaponType(primary);
				}
			}
			this.m_NetworkManager.ClientChangedWeapon(primary, secondary, tertairy, throwable, b, list.ToArray());
		}

		private List<int> GetAttachmentsForNetworkSend(int[] attach, Pickup.AttatchSlot[] slots)
		{
			// Always returns exactly two ids ordered [barrel, other], with -1 for an empty
			// position. For example, a single non-barrel attachment 42 gives [-1, 42]. Only the
			// first two entries are examined, and slots has to be aligned with attach.
			List<int> list = new List<int>(2);
			if (attach.Length == 0)
			{
				list.Add(-1);
				list.Add(-1);
			}
			else if (attach.Length == 1)
			{
				if (slots[0] == Pickup.AttatchSlot.Barrel)
				{
					list.Add(attach[0]);
					list.Add(-1);
				}
				else
				{
					list.Add(-1);
					list.Add(attach[0]);
				}
			}
			else if (slots[0] == Pickup.AttatchSlot.Barrel)
			{
				list.Add(attach[0]);
				list.Add(attach[1]);
			}
			else
			{
				list.Add(attach[1]);
				list.Add(attach[0]);
			}
			return list;
		}

		public void StartRegHealth()
		{
			this.m_ReggingHealth = true;
		}

		public void HealthChanged()
		{
			// Pushes the record's health into PlayerDeath. The healing indicator shows only for
			// the owner and only on an increase: going from 40 to 65 shows 25.
			float health = this.m_Player.Health;
			if (health > this.m_PlayerDeath.health && this.m_HasControl)
			{
				this.m_PlayerDeath.ShowHealing(health - this.m_PlayerDeath.health);
			}
			this.m_PlayerDeath.AssignNewHealth(health, false);
		}

		public void WasHealed()
		{
			if (this.m_HasControl)
			{
				this.m_Healing.NetworkHealed();
			}
			float health = this.m_Player.Health;
			this.m_PlayerDeath.AssignNewHealth(health, false);
		}

		public void WasDamaged(Vector3 dir = default(Vector3))
		{
			this.m_ReggingHealth = false;
			float health = this.m_Player.Health;
			// The amount of damage is old health minus new health, clamped so it is never
			// negative: 80 to 60 gives 20, while 60 to 80 gives 0.
			float num = this.m_PlayerDeath.health - health;
			num = Mathf.Clamp(num, 0f, num);
			this.m_PlayerDeath.AssignNewHealth(health, true);
			this.m_PlayerDeath.DamagePlayer(num, dir);
			// If this damage moves the player from standing to downed, the record is marked downed
			// and its health is set to 100 for the downed state.
			if (health <= 0f)
			{
				bool isDown = this.m_PlayerDeath.isDown;
				this.m_PlayerDeath.Kill(false);
				if (!isDown && this.m_PlayerDeath.isDown)
				{
					this.m_Player.Down();
					this.m_Player.UpdateHealth(100f);
				}
			}
		}

		public void ReplaceBlessings(Curse c, Curse c2, Curse c3)
		{
			Curse curse;
			Curse curse2;
			Curse curse3;
			// ClearBlessings returns how many were held and what they were. Visuals play only if
			// the new set has at least as many blessings, and never for a slot whose blessing
			// keeps the same curseName. For example, going from 3 blessings to 1 plays no visuals.
			int num = this.m_CurseHandler.ClearBlessings(out curse, out curse2, out curse3);
			bool flag = ((c != null) ? 1 : 0) + ((c2 != null) ? 1 : 0) + ((c3 != null) ? 1 : 0) >= num;
			if (c != null)
			{
				bool flag2 = flag;
				if (flag && curse != null && c.curseName == curse.curseName)
				{
					flag2 = false;
				}
				this.m_CurseHandler.ApplyCurse(c, flag2, false, 0);
			}
			if (c2 != null)
			{
				bool flag3 = flag;
				if (flag && curse2 != null && c2.curseName == curse2.curseName)
				{
					flag3 = false;
				}
				this.m_CurseHandler.ApplyCurse(c2, flag3, false, 1);
			}
			if (c3 != null)
			{
				bool flag4 = flag;
				if (flag && curse3 != null && c3.curseName == curse3.curseName)
				{
					flag4 = false;
				}
				this.m_CurseHandler.ApplyCurse(c3, flag4, false, 2);
			}
		}

		public void CorrectState(bool downed, bool dead)
		{
			// The first SetAliveState flag is set for dead and the second for downed, and the
			// current health is kept. If both are true, nothing is changed.
			if (downed && !dead)
			{
				this.m_PlayerDeath.SetAliveState(false, true, this.m_PlayerDeath.health);
				return;
			}
			if (dead && !downed)
			{
				this.m_PlayerDeath.SetAliveState(true, false, this.m_PlayerDeath.health);
				return;
			}
			if (!downed && !dead)
			{
				this.m_PlayerDeath.SetAliveState(false, false, this.m_PlayerDeath.health);
			}
		}

		public void AddMiscEffect(PlayerEffectType effectID, float amount, float duration, TABGPlayerClient sender)
		{
			Debug.Log("Remote adding effect: " + effectID);
			this.m_PlayerEffects.DoNetworkedMiscEffect(effectID, amount, duration, sender);
		}

		public void AddEffect(WeaponEffect w, float rangeMultiplier, Vector3 skyDivingVector)
		{
			switch (w)
			{
			case WeaponEffect.Tase:
			{
				PhysicsEffects component = base.GetComponent<PhysicsEffects>();
				if (component)
				{
					component.Tase(rangeMultiplier);
				}
				break;
			}
			// Skydiving is applied only to remote copies. The owner returns early, before the log
			// line, because its own Skydiving component is already running.
			case WeaponEffect.Skydiving:
				if (this.m_HasControl)
				{
					return;
				}
				Skydiving component2 = base.GetComponent<Skydiving>();
				if (component2)
				{
					component2.enabled = true;
					component2.Launch(skyDivingVector);
				}
				break;
			}
			Debug.Log(string.Concat(new object[]
			{
				"Adding PLayer Effect: ",
				w,
				" To PLayer: ",
				this.m_Index
			}));
		}

		public void RequestSeat(Seat seat, SeatAction action)
		{
			if (this.m_HasControl)
			{
				this.m_NetworkManager.ClientRequestSeat(seat, action);
			}
		}

		public void StripForRespawn()
		{
			// Kills the body without the downed stage, removes input control and disables this
			// component, so Update and LateUpdate stop.
			this.m_PlayerDeath.Kill(true);
			base.GetComponent<HasControl>().ChangeControl(false);
			base.enabled = false;
		}

		public void StartReviving(TABGPlayerClient revivedPlayer, byte startHealth)
		{
			// The start health arrives as a byte, so only whole values from 0 to 255 are possible.
			float startHealth2 = (float) startHealth;
			Transform playerHip = revivedPlayer.PlayerHip;
			this.m_Resurection.NetworkStartRessing(playerHip, startHealth2);
		}

		public void FinishedReviving(TABGPlayerClient revivedPlayer)
		{
			GameObject playerObject = revivedPlayer.PlayerObject;
			this.m_Resurection.NetworkFinishedRessing(playerObject);
		}

		public void HandleTakeDamageEvent()
		{
		}

		public void GetRevived()
		{
			this.m_PlayerDeath.Ressurect();
			// Setting m_inited again restores both update loops after OnDamaged cleared it on
			// death.
			this.m_inited = true;
		}

		public void Die()
		{
			// Goes through downed before killing. Remote copies then remove this component, which
			// ends their network syncing.
			this.m_PlayerDeath.GetDowned();
			this.m_PlayerDeath.Kill(true);
			if (!this.m_HasControl)
			{
				UnityEngine.Object.Destroy(this);
			}
		}

		public void DieLocal()
		{
			if (!this.m_HasControl)
			{
				Debug.LogError("Calling DieLocal on remoteplayer, not allowed..");
				return;
			}
			// The server is told only once, while the record is not yet dead. Calling this again
			// only logs.
			if (!this.m_Player.IsDead)
			{
				this.m_NetworkManager.KillLocalPlayer();
				this.m_PlayerDeath.GetDowned();
				this.m_PlayerDeath.Kill(true);
			}
			Debug.Log("Calling Die Local!");
		}

		public void ChangeGear(int[] gear)
		{
			this.m_GearHandler.AttachGear(gear);
		}

		public Pickup ThrowItem(int itemIdentifier, int newIndex, int quantity, Vector3 pos, Vector3 rot, bool sync)
		{
			return this.m_InteractionHandler.NetworkThrow(itemIdentifier, newIndex, quantity, pos, rot, this.m_Index, base.transform, sync);
		}

		public void ThrowChatMessage(Vector3 pos, Vector2 rot, string text)
		{
			this.m_ChatHandler.ThrowNetworkMessage(pos, rot, text);
		}

		public void ChangeWeapons(int first, int second, int third, int throwable, byte slotFlag, int[] attach)
		{
			// Mirrors OnWeaponChanged. A combined dual-wield flag matches none of the single-slot
			// cases, so the weapon type stays the same while the weapon handler still receives the
			// flag.
			Pickup.EquipSlots equipSlots = (Pickup.EquipSlots) slotFlag;
			if (equipSlots != Pickup.EquipSlots.None)
			{
				if (equipSlots != Pickup.EquipSlots.WeaponSlot01)
				{
					if (equipSlots != Pickup.EquipSlots.WeaponSlot02)
					{
						if (equipSlots == Pickup.EquipSlots.WeaponSlot03)
						{
							this.m_Player.ChangeWeaponType(third);
						}
						else if (equipSlots == Pickup.EquipSlots.ThrowableSlot)
						{
							this.m_Player.ChangeWeaponType(throwable);
						}
					}
					else
					{
						this.m_Player.ChangeWeaponType(second);
					}
				}
				else
				{
					this.m_Player.ChangeWeaponType(first);
				}
			}
			this.m_Weaponhandler.NetworkChangeWeapons(first, second, third, throwable, slotFlag, attach);
		}

		public void HaltNetwork()
		{
			// Stops SendUpdate calls. TickSendCounter keeps counting, so the first frame after
			// OpenNetwork sends immediately.
			this.m_SendPackages = false;
		}

		public void OpenNetwork()
		{
			this.m_SendPackages = true;
		}

		public void StopBeingRevived()
		{
			this.m_Resurection.NetworkStopBeingRessed();
		}

		public void StopDefuseBomb()
		{
			this.m_DefuseBombBehaviour.NetworkFinishedDefusing(null);
		}

		public void StartDefuseBomb(Transform bomb, float defuseTime)
		{
			this.m_DefuseBombBehaviour.NetworkStartDefusing(bomb, defuseTime);
		}

		public void StartBeingRevived(byte health)
		{
			float startHealth = (float) health;
			this.m_Resurection.NetworkStartBeingRessed(startHealth);
		}

		public Rigidbody GetRigidBody(byte rigIndex)
		{
			// An index outside the array returns null instead of throwing.
			if (rigIndex < this.m_Rigidbodies.Length)
			{
				return this.m_Rigidbodies[(int) rigIndex];
			}
			return null;
		}

		public void Addforce(byte rigIndex, Vector3 force, byte forceMode)
		{
			// 255 means no specific body and is skipped.
			if (rigIndex == 255)
			{
				return;
			}
			this.m_Rigidbodies[(int) rigIndex].AddForce(force, (ForceMode) forceMode);
			// The force magnitude divided by 500, clamped to 0..4, can only raise forceCapTime and
			// never lower it. For example, 1000 gives 2 and 3000 gives 4.
			float num = force.magnitude / 500f;
			num = Mathf.Clamp(num, 0f, 4f);
			if (this.m_Standing.forceCapTime < num)
			{
				this.m_Standing.forceCapTime = num;
			}
		}

		public void NetworkJump()
		{
			this.m_InputHandler.NetworkJump();
		}

		public List<TABGPlayerClient> GetDeadTeamMates()
		{
			return this.m_NetworkManager.GetDeadTeamMates();
		}

		public List<Curse> GetcurrentCurses()
		{
			return this.m_CurseHandler.currentCurses;
		}

		public Curse[] GetCurrentBlessings()
		{
			return this.m_CurseHandler.currentBlessings;
		}

		public int GetVeryAliveTeamMateCount()
		{
			// Counts teammates that are neither downed nor dead.
			TABGPlayerClient[] teamMates = this.m_NetworkManager.GetTeamMates(false, false);
			if (teamMates.Length == 0)
			{
				return 0;
			}
			int num = 0;
			for (int i = 0; i < teamMates.Length; i++)
			{
				if (!teamMates[i].IsDowned && !teamMates[i].IsDead)
				{
					num++;
				}
			}
			return num;
		}

		public void SendSkydivingLand(Vector3 pos)
		{
			this.m_NetworkManager.ClientSkydivingLand(pos);
		}

		public void StartSkydiving()
		{
			this.m_IsSkydiving = true;
		}

		public void StopSkydiving()
		{
			this.m_IsSkydiving = false;
		}

		public void LoseControl()
		{
			Debug.Log("Losing control of local player");
			// Removes input and visual control, then destroys Player, PlayerDeath and this
			// component. Unity carries out Destroy at the end of the current frame.
			this.m_ControlObject.ChangeVisualControl(false);
			this.m_ControlObject.ChangeControl(false);
			Player component = base.GetComponent<Player>();
			if (component)
			{
				UnityEngine.Object.Destroy(component);
			}
			if (this.m_PlayerDeath)
			{
				UnityEngine.Object.Destroy(this.m_PlayerDeath);
			}
			UnityEngine.Object.Destroy(this);
		}

		public void StartSpectating()
		{
			// Activates this player's camera and visual control, then turns on the post-processing
			// and audio listener found on that camera, logging whichever one is missing.
			this.EnableCamera();
			this.ChangeSpectatingControl(true);
			this.m_IsSpectatingThis = true;
			PostProcessingBehaviour component = this.m_Camera.GetComponent<PostProcessingBehaviour>();
			if (component)
			{
				Debug.Log("Starting to spectate: " + base.name + " Enabling Post: ", component);
				component.enabled = true;
			}
			else
			{
				Debug.Log("Could not find postprocessing on: " + base.name, this);
			}
			StudioListener component2 = this.m_Camera.GetComponent<StudioListener>();
			if (component2)
			{
				Debug.Log("Starting to spectate: " + base.name + " Enabling Studiolistener: ", component2);
				component2.enabled = true;
				return;
			}
			Debug.Log("Could not find listener on: " + base.name, this);
		}

		public void StopSpectating()
		{
			this.m_IsSpectatingThis = false;
			this.DisableCamera();
			this.ChangeSpectatingControl(false);
			// Searches all children instead of only m_Camera, and disables any post-processing and
			// listener it finds.
			PostProcessingBehaviour componentInChildren = base.GetComponentInChildren<PostProcessingBehaviour>();
			if (componentInChildren)
			{
				componentInChildren.enabled = false;
			}
			StudioListener componentInChildren2 = base.GetComponentInChildren<StudioListener>();
			if (componentInChildren2)
			{
				componentInChildren2.enabled = false;
			}
		}

		private void EnableCamera()
		{
			// Logs an error instead of failing when the camera is missing. If the scene contains a
			// SoltanixStreaming object, it is given the new camera transform.
			if (this.m_Camera == null)
			{
				Debug.LogError("Trying to enable camera on player: " + this.m_Player.PlayerName + " But camera object is null?");
				return;
			}
			this.m_Camera.gameObject.SetActive(true);
			this.m_Camera.GetComponent<Camera>().enabled = true;
			SoltanixStreaming soltanixStreaming = UnityEngine.Object.FindObjectOfType<SoltanixStreaming>();
			if (soltanixStreaming != null)
			{
				soltanixStreaming.SetNewCamera(this.m_Camera.transform);
			}
		}

		public void DisableCamera()
		{
			if (this.m_Camera == null)
			{
				return;
			}
			this.m_Camera.gameObject.SetActive(false);
			this.m_Camera.GetComponent<Camera>().enabled = false;
		}

		private void ChangeSpectatingControl(bool control)
		{
			this.m_ControlObject.ChangeVisualControl(control);
		}

		public void UpdatePlayerState()
		{
			// Each state flag is applied only when it is set. Clearing a flag does nothing here.
			if ((this.m_Player.PlayerState & TABGPlayerState.Buff) == TABGPlayerState.Buff)
			{
				base.GetComponent<Gains>().GetRipt();
			}
			if ((this.m_Player.PlayerState & TABGPlayerState.Transcended) == TABGPlayerState.Transcended)
			{
				this.m_InteractionHandler.hasTranscended = true;
			}
		}

		public void GetRiptDawg()
		{
			this.m_NetworkManager.RipShitUp();
		}

		public void TranscendBro()
		{
			this.m_NetworkManager.TranscendToGod();
		}
	}
}
