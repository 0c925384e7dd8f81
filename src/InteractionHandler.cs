/*
 * Handles a player's interaction with the world. Each frame, for the local player, it probes in
 * front of the camera for the nearest pickup, interactable or downed teammate, then shows a
 * highlight or prompt or acts when Interact is pressed. Picking up goes through a loot-arm
 * coroutine and then PickUp; in a network match PickUp only sends a request, and inventory changes
 * are applied when it is called again with networkForce. Throwing and dropping share Drop, which
 * either requests the drop over the network or spawns a local pickup, and NetworkThrow replays a
 * throw from network data. sinceThrow gates throws and the throw preview, pickupCor blocks
 * overlapping pickups, and lastInteractable tracks look enter and exit.
 */
using System.Collections;
using FMODUnity;
using Landfall.Network;
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractionHandler : MonoBehaviour
{
	/// <summary>
	/// When assigned, Start picks this up one frame after starting; it goes through PickUp, so in a
	/// network match it becomes a pickup request.
	/// </summary>
	public Pickup m_DebugSpawnWeapon;

	public Pickup setWeapon;

	public Pickup setWeapon2;

	/// <summary>
	/// FMOD event played at this transform when a local throw starts and when NetworkThrow replays
	/// a throw.
	/// </summary>
	[EventRef]
	public string throwSound;

	/// <summary>
	/// Layers the camera ray in LateUpdate can hit to place the interaction probe sphere.
	/// </summary>
	public LayerMask groundLayerMask;

	public Player player;

	private WeaponHandler weaponHandler;

	private Holding holding;

	private Camera cam;

	/// <summary>
	/// Only ever reset here, in LateUpdate, when Interact is released.
	/// </summary>
	[HideInInspector]
	public bool getKeyDown;

	/// <summary>
	/// Optional camera override; when it is unset, Awake falls back to the player's camera.
	/// </summary>
	[SerializeField]
	private Camera m_Camera;

	/// <summary>
	/// True during the 0.25 s throw wind-up; it blocks a second throw and stops HoldHandInPlace
	/// from pulling the hand.
	/// </summary>
	private bool isThrowing;

	private NetworkPlayer m_NetworkPlayer;

	public LayerMask m_throwingMask;

	public bool hasTranscended;

	/// <summary>
	/// Invoked with the item index after a network-confirmed pickup by the local player; Awake
	/// subscribes OnItemPickedUp.
	/// </summary>
	private System.Action<int> m_WasPickedUpNetworkAction;

	private Rigidbody hand;

	/// <summary>
	/// Assigned only for the local player, so HoldHandInPlace does nothing on other players.
	/// </summary>
	private Transform camera;

	/// <summary>
	/// Set only for the local player; every read below happens after a local-player check.
	/// </summary>
	private TABGInput.PlayerActions m_PlayerActions;

	private Interactable lastInteractable;

	private PlayerLootArm lootArm;

	/// <summary>
	/// Non-null while a StartPickup coroutine runs, so a second Interact press cannot start another
	/// pickup.
	/// </summary>
	private Coroutine pickupCor;

	/// <summary>
	/// Invoked every frame a pickup is the chosen target and Interact was not pressed that frame.
	/// </summary>
	public System.Action<Pickup> canPickUpAction;

	/// <summary>
	/// Invoked at the end of LateUpdate whenever no pickup was chosen, including when
	/// Player.IsInterface() skips the probe; it is not invoked when an earlier guard returns.
	/// </summary>
	public System.Action canNotPickUpAction;

	[SerializeField]
	private float maxDistance = 3f;

	/// <summary>
	/// Copied into the TrejectoryCalculator for local and network throws; plain drops use zero for
	/// both forces.
	/// </summary>
	public float m_throwingForwardForce = 17f;

	public float m_throwingUpForce = 3f;

	/// <summary>
	/// Seconds since the last throw; a new throw needs more than 3, and the preview stays hidden
	/// below 3.
	/// </summary>
	private float sinceThrow;

	/// <summary>
	/// Invoked before the inventory changes in an applied pickup, not when only a network request
	/// is sent.
	/// </summary>
	public System.Action<Pickup> pickupAction;

	/// <summary>
	/// Cleared at the start of every LateUpdate, so it holds a prompt only for the current frame.
	/// </summary>
	[HideInInspector]
	public string m_promptText = string.Empty;

	private void Awake()
	{
		weaponHandler = GetComponent<WeaponHandler>();
		holding = GetComponent<Holding>();
		cam = m_Camera;
		player = GetComponent<Player>();
		// The serialized camera wins; the player's camera is used only when none is assigned.
		if (cam == null)
		{
			cam = player.m_playerCamera.GetComponent<Camera>();
		}
		m_WasPickedUpNetworkAction += OnItemPickedUp;
	}

	private IEnumerator Start()
	{
		m_NetworkPlayer = GetComponent<NetworkPlayer>();
		// Needs a HandRight child that has a Rigidbody; it is the body driven by HoldHandInPlace
		// and used to attack in Throwing.
		hand = GetComponentInChildren<HandRight>().GetComponent<Rigidbody>();
		if (Player.localPlayer == player)
		{
			camera = player.m_playerCamera.transform;
			m_PlayerActions = TABGInput.PlayerActions.Instance;
		}
		// The debug pickup happens one frame after these lookups.
		yield return null;
		if ((bool)m_DebugSpawnWeapon)
		{
			PickUp(m_DebugSpawnWeapon);
		}
	}

	public void OnItemPickedUp(int itemIndex)
	{
		InventoryUI.instance.OnPickupCallback(itemIndex);
	}

	private void LateUpdate()
	{
		// Cleared before the guards, so a prompt from an earlier frame never survives one that
		// returns early.
		m_promptText = string.Empty;
		if (!player || !player.m_sitting)
		{
			return;
		}
		if (player != Player.localPlayer)
		{
			return;
		}
		if (TABGChat.inChat)
		{
			return;
		}
		if (Player.localPlayer.m_playerDeath.isDown)
		{
			return;
		}
		if (m_PlayerActions.Interact.WasReleased)
		{
			getKeyDown = false;
		}
		// The throw timer only advances while all the guards above pass, so it pauses while in
		// chat or while downed.
		sinceThrow += Time.deltaTime;
		if (player.m_weaponHandler.CurrentWeapon == Pickup.EquipSlots.ThrowableSlot && player.m_weaponHandler.m_throwingObjectPreview != null)
		{
			if (sinceThrow < 3f)
			{
				player.m_weaponHandler.m_throwingObjectPreview.transform.transform.gameObject.SetActive(value: false);
			}
			else
			{
				player.m_weaponHandler.m_throwingObjectPreview.transform.transform.gameObject.SetActive(value: true);
			}
		}
		if (player.m_sitting.isSeated)
		{
			return;
		}
		// With the ray hit, the probe is a 0.7 sphere at the hit point; on a miss it is a 0.4
		// sphere 2 units ahead. For example, at scale 1 with a wall 1.5 ahead, the probe sits on
		// the wall; with nothing within 2.6, it floats 2 units out.
		Vector3 probePoint = Vector3.zero;
		float probeRadius = 0.7f;
		RaycastHit hitInfo;
		if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hitInfo, 2.6f * base.transform.localScale.x, groundLayerMask, QueryTriggerInteraction.Collide))
		{
			probePoint = hitInfo.point;
		}
		else
		{
			probePoint = cam.transform.position + cam.transform.forward * 2f;
			probeRadius = 0.4f;
		}
		// Any overlapped collider has a closest point within the probe radius, so this starting
		// value of 10 admits every candidate, and only the strict comparisons pick among them.
		float closestDistance = 10f;
		Pickup pickup = null;
		Interactable interactable = null;
		Player downedPlayer = null;
		if (!Player.IsInterface())
		{
			Collider[] colliders = Physics.OverlapSphere(probePoint, probeRadius);
			for (int i = 0; i < colliders.Length; i++)
			{
				Collider collider = colliders[i];
				// A pickup and an interactable on the same collider get the same distance; the
				// pickup is tested first, and the strict less-than keeps it.
				Pickup candidatePickup = collider.GetComponentInParent<Pickup>();
				if ((bool)candidatePickup && candidatePickup.canInteract)
				{
					float pickupDistance = Vector3.Distance(collider.ClosestPoint(probePoint), probePoint);
					if (pickupDistance < closestDistance)
					{
						pickup = candidatePickup;
						interactable = null;
						downedPlayer = null;
						closestDistance = pickupDistance;
					}
				}
				Interactable candidateInteractable = collider.transform.GetComponent<Interactable>();
				if ((bool)candidateInteractable && candidateInteractable.canInteract)
				{
					float interactableDistance = Vector3.Distance(collider.ClosestPoint(probePoint), probePoint);
					if (interactableDistance < closestDistance)
					{
						interactable = candidateInteractable;
						pickup = null;
						downedPlayer = null;
						closestDistance = interactableDistance;
					}
				}
				// A downed teammate replaces the current choice without any distance test and
				// leaves closestDistance alone, so a closer pickup or interactable later in the
				// array can still replace it.
				if ((bool)collider.attachedRigidbody)
				{
					Torso torso = collider.attachedRigidbody.GetComponent<Torso>();
					if ((bool)torso)
					{
						Player candidatePlayer = torso.transform.root.GetComponent<Player>();
						if ((bool)candidatePlayer && candidatePlayer.m_playerDeath.isDown && candidatePlayer != Player.localPlayer && !candidatePlayer.m_playerDeath.dead && !Player.localPlayer.m_resurection.isRessing)
						{
							pickup = null;
							interactable = null;
							downedPlayer = candidatePlayer;
						}
					}
				}
			}
			bool lookingAtInteractable = false;
			// Every assignment above clears the other two, so at most one target is set when this
			// chain runs.
			if (m_PlayerActions.Interact.WasPressed)
			{
				if ((bool)pickup)
				{
					// hasBeenPickedUp and pickupCor together keep a held key or repeated presses
					// from starting a second pickup of the same item.
					if (!pickup.hasBeenPickedUp && pickupCor == null)
					{
						pickupCor = StartCoroutine(StartPickup(pickup));
					}
				}
				else if ((bool)interactable)
				{
					interactable.Interact();
				}
				else if ((bool)downedPlayer)
				{
					player.m_resurection.RequestRessurection(downedPlayer);
				}
			}
			else if ((bool)pickup)
			{
				canPickUpAction?.Invoke(pickup);
				pickup.transform.GetOrAddComponent<HighlightingSystem.Highlighter>().On(Color.white);
			}
			else if ((bool)interactable)
			{
				m_promptText = interactable.GetPrompt();
				lookingAtInteractable = true;
				// LookAtEnter fires on the first frame or when the target changes, with LookAtExit
				// on the old one first; LookAt fires every frame.
				if (!lastInteractable)
				{
					interactable.LookAtEnter();
				}
				else if (lastInteractable != interactable)
				{
					lastInteractable.LookAtExit();
					interactable.LookAtEnter();
				}
				lastInteractable = interactable;
				interactable.LookAt();
			}
			if ((bool)lastInteractable && !lookingAtInteractable)
			{
				lastInteractable.LookAtExit();
				lastInteractable = null;
			}
			// The revive prompt and highlight apply on press frames too, and the prompt overrides
			// any interactable prompt set above.
			if ((bool)downedPlayer)
			{
				downedPlayer.transform.GetOrAddComponent<HighlightingSystem.Highlighter>().On(Color.white);
				m_promptText = $"PRESS [ {TABGInput.PlayerActions.GetCurrentBinds(TABGInput.PlayerActions.Instance.m_Interact)} ] TO RESSURECT TEAM MATE";
			}
		}
		if (pickup == null)
		{
			canNotPickUpAction?.Invoke();
		}
	}

	/// <summary>
	/// Waits for the loot arm's Return animation, then marks the item taken and applies PickUp.
	/// pickupCor is cleared before PickUp, so in a network match the request is sent with the lock
	/// already released.
	/// </summary>
	private IEnumerator StartPickup(Pickup toPickup)
	{
		// The loot arm is looked up lazily on the first pickup and cached.
		if (!lootArm)
		{
			lootArm = GetComponentInChildren<PlayerLootArm>();
		}
		yield return StartCoroutine(lootArm.Return(toPickup));
		pickupCor = null;
		toPickup.hasBeenPickedUp = true;
		InventoryUI.PlayEquipArmorSound();
		PickUp(toPickup);
	}

	public void NetworkPickUpWIthDelay(int frames, Pickup objectToPickup)
	{
		StartCoroutine(NetworkPickUp(frames, objectToPickup));
	}

	/// <summary>
	/// Applies a network-confirmed pickup after the given number of frames, with networkForce so
	/// PickUp skips the request. With 0 frames, StartCoroutine runs it at once, before returning.
	/// </summary>
	private IEnumerator NetworkPickUp(int frames, Pickup objectToPickup)
	{
		for (int i = 0; i < frames; i++)
		{
			yield return null;
		}
		PickUp(objectToPickup, networkForce: true);
	}

	/// <summary>
	/// Off-hand equip. Any existing off-hand pickup is destroyed at the end of the frame; a null
	/// argument just clears the off hand. The new object needs Weapon and HoldableObject
	/// components.
	/// </summary>
	public void Equip2(Pickup objectToPickUp)
	{
		holding = GetComponent<Holding>();
		Pickup pickup = null;
		if ((bool)holding.heldObjectOffHand)
		{
			pickup = holding.heldObjectOffHand.GetComponent<Pickup>();
		}
		if ((bool)pickup)
		{
			UnityEngine.Object.Destroy(pickup.gameObject);
		}
		Weapon weapon = null;
		if ((bool)objectToPickUp)
		{
			objectToPickUp.GetComponent<Pickup>().canInteract = false;
			weapon = objectToPickUp.GetComponent<Weapon>();
			weaponHandler.SetWeapon(weapon, mainHand: false);
			HoldableObject holdable = weapon.GetComponent<HoldableObject>();
			holdable.holder = base.transform;
			holding.StartHolding(holdable, hasOffHand: true);
		}
	}

	/// <summary>
	/// Main-hand equip. The current object is released and then destroyed immediately, before the
	/// new one is held. Returns the replaced pickup's reference, whose GameObject is already
	/// destroyed, or null if nothing was held.
	/// </summary>
	public Pickup Equip(Pickup objectToPickUp, bool hasOffhand = false)
	{
		holding = GetComponent<Holding>();
		Pickup pickup = null;
		if ((bool)holding.heldObject)
		{
			pickup = holding.heldObject.GetComponent<Pickup>();
		}
		holding.Drop();
		if ((bool)pickup)
		{
			UnityEngine.Object.DestroyImmediate(pickup.gameObject);
		}
		Weapon weapon = null;
		if ((bool)objectToPickUp)
		{
			objectToPickUp.GetComponent<Pickup>().canInteract = false;
			weapon = objectToPickUp.GetComponent<Weapon>();
			weaponHandler.SetWeapon(weapon, mainHand: true);
			HoldableObject holdable = weapon.GetComponent<HoldableObject>();
			holdable.holder = base.transform;
			holding.StartHolding(holdable, hasOffhand);
		}
		if ((bool)pickup)
		{
			return pickup;
		}
		return null;
	}

	public void OnHoldingThrowObjectUpdate()
	{
		// A throw needs the local player, a fresh Fire press, no throw in progress, no open
		// interface and more than 3 s since the last throw.
		if (player == Player.localPlayer && m_PlayerActions.Fire.WasPressed && !isThrowing && !Player.IsInterface() && sinceThrow > 3f)
		{
			StartCoroutine(Throwing());
		}
	}

	public void OnHoldingThrowObjectFixedUpdate()
	{
		if (!isThrowing)
		{
			HoldHandInPlace();
		}
	}

	private void HoldHandInPlace()
	{
		if ((bool)camera)
		{
			// Spring target: 0.4 forward, 0.1 right and 0.1 up from the camera, compared with the
			// hand's first child. An offset of 0.1 gives 15 m/s² of acceleration, and velocity is
			// cut to 80% each fixed step to damp overshoot.
			Vector3 handOffset = camera.position + camera.forward * 0.4f + camera.right * 0.1f + camera.up * 0.1f - hand.transform.GetChild(0).position;
			hand.AddForceAtPosition(handOffset * 150f, hand.transform.GetChild(0).position, ForceMode.Acceleration);
			hand.velocity *= 0.8f;
		}
	}

	/// <summary>
	/// Plays the sound and the hand attack, waits 0.25 s, then restarts the cooldown and spawns or
	/// requests the thrown item.
	/// </summary>
	public IEnumerator Throwing()
	{
		isThrowing = true;
		float t = 0f;
		RuntimeManager.PlayOneShot(throwSound, base.transform.position, 1f, 1f);
		hand.GetComponent<MeleeWeapon>().Attack();
		while (t < 0.25f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		sinceThrow = 0f;
		isThrowing = false;
		// Throws the whole stack in the throw slot unless the item has a CountEvent, in which case
		// only one is thrown; for example, 5 grenades with CountEvent throw 1.
		int itemIndex = player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.ThrowableSlot).m_itemIndex;
		int count = player.m_inventory.GetCountInThrowSlot(itemIndex);
		Pickup pickup = LootDatabase.Instance.GetDataEntry(itemIndex).pickup;
		if ((bool)pickup && pickup.GetComponent<CountEvent>() != null)
		{
			count = 1;
		}
		// Set on the database entry's pickup, which Drop instantiates, so the spawned copy carries
		// the flag.
		pickup.shouldNotBeCulled = true;
		// In a network match the server is asked to perform the throw from the right hand along
		// the camera's forward, and nothing is spawned here.
		if (PhotonServerConnector.IsNetworkMatch)
		{
			Vector3 position = player.m_rightHand.transform.position;
			Vector3 forward = player.m_playerCamera.transform.forward;
			m_NetworkPlayer.RequestThrow(itemIndex, count, position, forward);
			yield break;
		}
		// throwing is true, so Drop skips its zero-force trajectory and quantity setup; both are
		// set below.
		GameObject thrownObject = Drop(itemIndex, count, remove: true, Pickup.EquipSlots.ThrowableSlot, localDrop: false, throwing: true);
		thrownObject.transform.rotation = Quaternion.LookRotation(player.m_playerCamera.transform.forward, Vector3.up);
		thrownObject.transform.position = player.m_rightHand.transform.position;
		RecenterObject(thrownObject);
		TrejectoryCalculator trejectoryCalculator = thrownObject.GetComponent<TrejectoryCalculator>();
		if (!trejectoryCalculator)
		{
			trejectoryCalculator = thrownObject.AddComponent<TrejectoryCalculator>();
		}
		trejectoryCalculator.enabled = true;
		CountEvent countEvent = thrownObject.GetComponent<CountEvent>();
		trejectoryCalculator.forwardForce = m_throwingForwardForce;
		trejectoryCalculator.upForce = m_throwingUpForce;
		trejectoryCalculator.mask = m_throwingMask;
		Pickup thrownPickup = thrownObject.GetComponent<Pickup>();
		thrownPickup.m_quanitity = count;
		if ((bool)countEvent)
		{
			countEvent.enabled = true;
			thrownPickup.shouldNotBeCulled = true;
			player.ThrowGrenadeAction?.Invoke(trejectoryCalculator.gameObject);
		}
		weaponHandler.CurrentWeapon = Pickup.EquipSlots.ThrowableSlot;
		Rigidbody body = thrownObject.GetComponent<Rigidbody>();
		if ((bool)body)
		{
			body.isKinematic = true;
		}
		if (player == Player.localPlayer)
		{
			InventoryUI.RepaintInventory();
		}
	}

	/// <summary>
	/// Removes the items from the inventory first when remove is set. In a network match, unless
	/// localDrop is set, it sends a drop request and returns null; otherwise it spawns the pickup
	/// locally and returns its GameObject.
	/// </summary>
	public GameObject Drop(int index, int count, bool remove = true, Pickup.EquipSlots equipSlot = Pickup.EquipSlots.None, bool localDrop = false, bool throwing = false)
	{
		if (remove)
		{
			player.m_inventory.RemoveItem(index, count, equipSlot);
		}
		Pickup pickup;
		TABGWeapon weapon;
		if (PhotonServerConnector.IsNetworkMatch && !localDrop)
		{
			Vector3 position = player.m_torso.transform.position;
			// The drop point comes from a ray cast 0.5 above a random point within 0.5 of the
			// torso, aimed down with up to 0.3 of random tilt over 500 units; with no hit, the
			// torso position is used.
			Vector3 dropOrigin = player.m_torso.transform.position + UnityEngine.Random.onUnitSphere * 0.5f;
			Ray ray = new Ray(dropOrigin + Vector3.up * 0.5f, Vector3.down + UnityEngine.Random.onUnitSphere * 0.3f);
			RaycastHit hitInfo = default(RaycastHit);
			Physics.Raycast(ray, out hitInfo, 500f);
			if ((bool)hitInfo.transform)
			{
				position = hitInfo.point;
			}
			m_NetworkPlayer.RequestDrop(index, count, position);
			// In this branch the quantity is written to the database entry's pickup, since no
			// instance is spawned.
			pickup = Inventory.database.GetDataEntry(index).pickup;
			pickup.m_quanitity = count;
			weapon = pickup.TABGWeapon;
			// Weapon slots other than the throwable slot are cleared: attachments detached,
			// magazine bullets returned, ammo set to 0 and fire mode set to 3.
			if ((bool)weapon && equipSlot != Pickup.EquipSlots.None && equipSlot != Pickup.EquipSlots.ThrowableSlot)
			{
				Pickup.AttatchSlot[] allAttatchedSlots = player.m_inventory.GetAllAttatchedSlots(equipSlot);
				for (int i = 0; i < allAttatchedSlots.Length; i++)
				{
					player.m_inventory.Detatch(equipSlot, allAttatchedSlots[i]);
				}
				Gun gun = null;
				// A weapon that is not a Gun throws on the cast, and the empty catch leaves gun
				// null.
				try
				{
					gun = (Gun)weapon;
				}
				catch
				{
				}
				if ((bool)gun)
				{
					gun.ReturnBulletsInMag(equipSlot, player.m_inventory);
				}
				player.m_inventory.SetWeaponAmmo(equipSlot, 0);
				player.m_inventory.SetWeaponFireMode(equipSlot, 3);
				weaponHandler.CurrentWeapon = weaponHandler.CurrentWeapon;
			}
			if (player == Player.localPlayer)
			{
				InventoryUI.RepaintInventory();
			}
			return null;
		}
		// Spawned 0.35 below the torso with a ground-bounce sound added.
		pickup = UnityEngine.Object.Instantiate(Inventory.database.GetDataEntry(index).pickup, player.m_torso.transform.position - Vector3.up * 0.35f, Quaternion.identity).GetComponent<Pickup>();
		pickup.gameObject.AddComponent<OneShotSFX>().effect = "event:/GrenadeBounces/Ground";
		// Plain drops get a trajectory with zero force and their quantity here; throwing callers
		// configure both themselves.
		if (!throwing)
		{
			TrejectoryCalculator trejectoryCalculator = pickup.gameObject.GetComponent<TrejectoryCalculator>();
			if (!trejectoryCalculator)
			{
				trejectoryCalculator = pickup.gameObject.AddComponent<TrejectoryCalculator>();
			}
			trejectoryCalculator.enabled = true;
			trejectoryCalculator.forwardForce = 0f;
			trejectoryCalculator.upForce = 0f;
			trejectoryCalculator.mask = m_throwingMask;
			pickup.m_quanitity = count;
		}
		pickup.GetComponent<Rigidbody>().isKinematic = true;
		weapon = pickup.TABGWeapon;
		if ((bool)weapon && equipSlot != Pickup.EquipSlots.None && equipSlot != Pickup.EquipSlots.ThrowableSlot)
		{
			Pickup.AttatchSlot[] allAttatchedSlots2 = player.m_inventory.GetAllAttatchedSlots(equipSlot);
			for (int j = 0; j < allAttatchedSlots2.Length; j++)
			{
				player.m_inventory.Detatch(equipSlot, allAttatchedSlots2[j]);
			}
			Gun gun2 = null;
			try
			{
				gun2 = (Gun)weapon;
			}
			catch
			{
			}
			if ((bool)gun2)
			{
				gun2.ReturnBulletsInMag(equipSlot, player.m_inventory);
			}
			player.m_inventory.SetWeaponAmmo(equipSlot, 0);
			player.m_inventory.SetWeaponFireMode(equipSlot, 3);
			weaponHandler.CurrentWeapon = weaponHandler.CurrentWeapon;
		}
		if (player == Player.localPlayer)
		{
			InventoryUI.RepaintInventory();
		}
		return pickup.gameObject;
	}

	public void Swap(Pickup.EquipSlots slot01, Pickup.EquipSlots slot02)
	{
		player.m_inventory.SwapWeapons(slot01, slot02);
	}

	/// <summary>
	/// Does nothing while downed. In a network match, unless forced or the pickup ignores
	/// networking, it only sends a request carrying forceSlot as a byte. Otherwise it adds the
	/// item, equips it if it cannot stay in the inventory, and destroys the world object.
	/// </summary>
	public void PickUp(Pickup objectToPickUp, bool networkForce = false, Pickup.EquipSlots forceSlot = Pickup.EquipSlots.None, int amount = -1)
	{
		if (player.m_playerDeath.isDown)
		{
			return;
		}
		if (!objectToPickUp.ignoreNetworking && PhotonServerConnector.IsNetworkMatch && !networkForce)
		{
			m_NetworkPlayer.RequestPickUp(objectToPickUp, (byte)forceSlot);
			return;
		}
		if (pickupAction != null && (bool)objectToPickUp)
		{
			pickupAction(objectToPickUp);
		}
		player.m_inventory.AddItem(objectToPickUp.m_itemIndex, objectToPickUp.m_quanitity);
		if (!objectToPickUp.canExistInInventory)
		{
			Pickup.EquipSlots equipSlots = Pickup.EquipSlots.None;
			// Armor and head items that are not a Pan use forceSlot or their own slot; every other
			// item asks the inventory which slot to use.
			if ((objectToPickUp.equipSlots != Pickup.EquipSlots.ArmorSlot && objectToPickUp.equipSlots != Pickup.EquipSlots.HeadSlot) && objectToPickUp.GetComponent<Pan>() == null)
			{
				equipSlots = player.m_inventory.GetSlotToEquip(objectToPickUp, forceSlot);
			}
			else if ((bool)objectToPickUp.GetComponent<Pan>() && (forceSlot != Pickup.EquipSlots.ArmorSlot || forceSlot != Pickup.EquipSlots.HeadSlot))
			{
				equipSlots = player.m_inventory.GetSlotToEquip(objectToPickUp, forceSlot);
			}
			else
			{
				equipSlots = ((forceSlot != Pickup.EquipSlots.None) ? forceSlot : objectToPickUp.equipSlots);
			}
			// With no slot available, the add is undone and the world object is kept.
			if (equipSlots == Pickup.EquipSlots.None)
			{
				player.m_inventory.RemoveItem(objectToPickUp.m_itemIndex, objectToPickUp.m_quanitity);
				return;
			}
			if (equipSlots == Pickup.EquipSlots.ArmorSlot)
			{
				// Any armor already worn is unequipped and dropped as 1 item before the new gear
				// is equipped and attached.
				Pickup equipmentInSlot = player.m_inventory.GetEquipmentInSlot(equipSlots);
				if ((bool)equipmentInSlot)
				{
					Debug.Log("Removing old armor!");
					player.m_characterGearHandler.RemoveGear(Gear.GearType.ARMOR);
					Drop(equipmentInSlot.m_itemIndex, 1, remove: true, Pickup.EquipSlots.ArmorSlot);
				}
				player.m_inventory.Equip(objectToPickUp.m_itemIndex, equipSlots);
				player.m_characterGearHandler.AttachGear(objectToPickUp.GetComponent<GearPickup>().gear);
				player.m_characterGearHandler.UpdateAttachedGear();
			}
			else if (equipSlots == Pickup.EquipSlots.HeadSlot)
			{
				Pickup equipmentInSlot2 = player.m_inventory.GetEquipmentInSlot(equipSlots);
				if ((bool)equipmentInSlot2)
				{
					player.m_characterGearHandler.RemoveGear(Gear.GearType.HELMET);
					Drop(equipmentInSlot2.m_itemIndex, 1, remove: true, Pickup.EquipSlots.HeadSlot);
				}
				player.m_inventory.Equip(objectToPickUp.m_itemIndex, Pickup.EquipSlots.HeadSlot);
				// A head item attaches its GearPickup gear, or otherwise the helmet of its Pan.
				if ((bool)objectToPickUp.GetComponent<GearPickup>())
				{
					player.m_characterGearHandler.AttachGear(objectToPickUp.GetComponent<GearPickup>().gear);
				}
				else
				{
					player.m_characterGearHandler.AttachGear(objectToPickUp.GetComponent<Pan>().helmet);
				}
				player.m_characterGearHandler.UpdateAttachedGear();
			}
			else
			{
				Pickup equipmentInSlot3 = player.m_inventory.GetEquipmentInSlot(equipSlots);
				if ((bool)equipmentInSlot3)
				{
					Drop(equipmentInSlot3.m_itemIndex, 1, remove: true, equipSlots);
				}
				player.m_inventory.Equip(objectToPickUp.m_itemIndex, equipSlots);
				// The new weapon becomes current. A gun's fire mode is set to 3, then
				// ChangeFireMode's result is stored for the slot.
				player.m_weaponHandler.CurrentWeapon = equipSlots;
				Gun gun = player.m_inventory.GetEquipmentPickup(player.m_weaponHandler.CurrentWeapon).GetComponent<Pickup>().Gun;
				if ((bool)gun)
				{
					gun.currentFireMode = 3;
					player.m_inventory.SetWeaponFireMode(player.m_weaponHandler.CurrentWeapon, gun.ChangeFireMode());
				}
			}
		}
		InventoryUI.RepaintInventory();
		// When amount is given and differs, the surplus is dropped again; for example, 30 picked
		// up with amount 20 drops 10.
		if (amount != -1 && amount != objectToPickUp.m_quanitity)
		{
			Drop(objectToPickUp.m_itemIndex, objectToPickUp.m_quanitity - amount);
		}
		// The inventory UI callback fires only for network-confirmed pickups applied to the local
		// player.
		if (PhotonServerConnector.IsNetworkMatch && networkForce && player == Player.localPlayer && m_WasPickedUpNetworkAction != null)
		{
			m_WasPickedUpNetworkAction(objectToPickUp.m_itemIndex);
		}
		UnityEngine.Object.Destroy(objectToPickUp.gameObject);
	}

	/// <summary>
	/// Both register methods have empty bodies, so calling them has no effect.
	/// </summary>
	public static void RegisterInteractable(Interactable pickup)
	{
	}

	public static void UnregisterInteractable(Interactable pickup)
	{
	}

	/// <summary>
	/// Moves the children so that the average of the renderers' bounds centers lands on the root
	/// position. For example, centers at y 0 and y 2 with the root at y 0 shift every child down by
	/// 1. Weapons and grenades are left as they are. With no renderers the center stays zero, and
	/// the children shift by the root's position.
	/// </summary>
	public void RecenterObject(GameObject objectToRecenter)
	{
		if ((bool)objectToRecenter.GetComponent<TABGWeapon>())
		{
			return;
		}
		if ((bool)objectToRecenter.GetComponent<Grenade>())
		{
			return;
		}
		Vector3 center = Vector3.zero;
		Renderer[] componentsInChildren = objectToRecenter.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			center += renderer.bounds.center / componentsInChildren.Length;
		}
		Vector3 offset = objectToRecenter.transform.position - center;
		for (int j = 0; j < objectToRecenter.transform.childCount; j++)
		{
			objectToRecenter.transform.GetChild(j).position += offset;
		}
	}

	/// <summary>
	/// Replays a throw described by network data: the item is removed from this player's inventory
	/// and always spawned locally. The zero-force trajectory Drop adds is then overwritten with the
	/// throw forces, network ownership and index are set, and the sync watcher is set up only when
	/// shallSync is true.
	/// </summary>
	public Pickup NetworkThrow(int identifier, int networkIndex, int count, Vector3 pos, Vector3 rot, byte owner, Transform ownerTransform, bool shallSync)
	{
		GameObject thrownObject = Drop(identifier, count, remove: true, Pickup.EquipSlots.ThrowableSlot, localDrop: true, throwing: false);
		thrownObject.transform.rotation = Quaternion.LookRotation(rot, Vector3.up);
		thrownObject.transform.position = pos;
		RecenterObject(thrownObject);
		thrownObject.FetchComponent<NetworkOwner>().Init(owner, ownerTransform);
		if (shallSync)
		{
			ProjectileSyncWatcher projectileSyncWatcher = thrownObject.FetchComponent<ProjectileSyncWatcher>();
			if (projectileSyncWatcher != null)
			{
				projectileSyncWatcher.Init(networkIndex, player == Player.localPlayer);
			}
			else
			{
				Debug.LogError("Expecting a syncwatcher here!");
			}
		}
		TrejectoryCalculator trejectoryCalculator = thrownObject.GetComponent<TrejectoryCalculator>();
		if (!trejectoryCalculator)
		{
			trejectoryCalculator = thrownObject.AddComponent<TrejectoryCalculator>();
		}
		trejectoryCalculator.enabled = true;
		trejectoryCalculator.forwardForce = m_throwingForwardForce;
		trejectoryCalculator.upForce = m_throwingUpForce;
		trejectoryCalculator.mask = m_throwingMask;
		Pickup thrownPickup = thrownObject.GetComponent<Pickup>();
		thrownPickup.InitNetworkIndex(networkIndex);
		thrownPickup.m_quanitity = count;
		thrownPickup.shouldNotBeCulled = true;
		weaponHandler.CurrentWeapon = Pickup.EquipSlots.ThrowableSlot;
		Rigidbody body = thrownObject.GetComponent<Rigidbody>();
		CountEvent countEvent = thrownObject.GetComponent<CountEvent>();
		if ((bool)countEvent)
		{
			countEvent.enabled = true;
			player.ThrowGrenadeAction?.Invoke(trejectoryCalculator.gameObject);
		}
		if ((bool)body)
		{
			body.isKinematic = true;
		}
		if (player == Player.localPlayer)
		{
			InventoryUI.RepaintInventory();
		}
		RuntimeManager.PlayOneShot(throwSound, base.transform.position, 1f, 1f);
		return thrownPickup;
	}
}
