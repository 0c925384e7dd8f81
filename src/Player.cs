/*
 * Holds the per-character state for a player. SavedFloat is a name/value pair kept in a list for
 * LoadFloat and SaveFloat, and Player caches references to the character's subsystem components.
 * Awake creates the inventory and, outside network matches and boss fights, calls Initialize,
 * which fills the cached references and, for the controlled character, sets the static
 * localPlayer. Start registers the player with the game mode handler, and OnDestroy unregisters
 * it. Stat changes go through ChangeStats or StatsChanged, which rescale the rigs and recompute
 * self-knockback.
 */
using System;
using System.Collections.Generic;
using FMODUnity;
using Landfall.Network;
using UnityEngine;

public class SavedFloat
{
	public string floatName;

	public float value;

	public SavedFloat(string floatName, float value)
	{
		this.floatName = floatName;
		this.value = value;
	}
}
public class Player : MonoBehaviour
{
	public bool neverLand;

	public bool isLookingDown;

	public bool isSimplified;

	public CharacterStatMods stats;

	public Action<GameObject> ThrowGrenadeAction;

	public Action<ProjectileHit[], Gun, int> ShootProjectilesAction;

	public Action<ProjectileHit[], Landfall.Network.ShootDirectionWrapper, int> networkShootAction;

	public Action<ProjectileHit, GameObject> SpawnProjectileFromGunAction;

	public Action<ProjectileHit, Gun> SpawnProjectileAction;

	public Action<GameObject> ShootAction;

	private List<SavedFloat> savedFloats = new List<SavedFloat>();

	public static Player spectatingPlayer;

	public static Player localPlayer;

	[HideInInspector]
	public Inventory m_inventory;

	public AnimationHandler anim;

	public Transform xRot;

	public Transform yRot;

	public bool isFriendly = true;

	[HideInInspector]
	public static bool usingInterface;

	public Material redMat;

	[HideInInspector]
	public Sitting m_sitting;

	[HideInInspector]
	public InteractionHandler m_interactionHandler;

	[HideInInspector]
	public PlayerCamera m_playerCamera;

	[HideInInspector]
	public HasControl m_hasControl;

	[HideInInspector]
	public Torso m_torso;

	[HideInInspector]
	public StandingDataHandler standingData;

	[HideInInspector]
	public Healing m_healing;

	[HideInInspector]
	public CharacterGearHandler m_characterGearHandler;

	[HideInInspector]
	public HandRight m_rightHand;

	[HideInInspector]
	public Head m_head;

	[HideInInspector]
	public StudioListener m_studioListener;

	[HideInInspector]
	public PlayerEffects playerEffects;

	[HideInInspector]
	public PlayerDeath m_playerDeath;

	[HideInInspector]
	public Resurection m_resurection;

	[HideInInspector]
	public AltarReviveHandler m_altarSummon;

	[field: HideInInspector]
	public BlessingsMenu BlessingMenu { get; private set; }

	[HideInInspector]
	public RigidbodyHolder rigHolder;

	private bool m_forceHolster;

	[HideInInspector]
	public Hip m_hip;

	[HideInInspector]
	public Holding m_holding;

	[HideInInspector]
	public GroundPickup m_groundPickup;

	[HideInInspector]
	public WeaponDebugger m_weaponDebugger;

	[HideInInspector]
	public WeaponHandler m_weaponHandler;

	[HideInInspector]
	public CameraMovement m_cameraMovement;

	[SerializeField]
	private GameObject m_SpawnedInventory;

	[SerializeField]
	public Player2dSFX m_player2dSFX;

	public Damagable bodyDamagable;

	public Damagable headDamagable;

	[SerializeField]
	private GameObject m_inventoryPrefab;

	private Transform m_playerModel;

	private UICharacterCamera m_characterCamera;

	public InputHandler input;

	public Skydiving skyDiving;

	[HideInInspector]
	public FootRight footRight;

	[HideInInspector]
	public FootLeft footLeft;

	internal VehicleFollower vehicleFollower;

	internal bool registeredRingMaterials;

	/// <summary>
	/// Seconds left before attacking is allowed again; Update counts it down and DontAttackFor
	/// overwrites it.
	/// </summary>
	public float cantAttackFor;

	/// <summary>
	/// The horizontal part of the head-to-target vector turns xRot, and the full vector turns yRot
	/// unless ignoreY flattens it too. For a target 3 units ahead of and 4 units above the head,
	/// xRot faces (3,0,0) and yRot faces (3,4,0).
	/// </summary>
	internal void LookAt(Vector3 position, bool ignoreY = false, float lerpSpeed = 0f)
	{
		Vector3 vector = position - m_head.transform.position;
		Vector3 forward = vector;
		forward.y = 0f;
		if (ignoreY)
		{
			vector = forward;
		}
		// A lerpSpeed of 0 snaps both rotations at once. Any other value moves them that fraction
		// of the way per call, so the turn converges over several calls.
		if (lerpSpeed == 0f)
		{
			xRot.rotation = Quaternion.LookRotation(forward);
			yRot.rotation = Quaternion.LookRotation(vector);
		}
		else
		{
			xRot.rotation = Quaternion.Lerp(xRot.rotation, Quaternion.LookRotation(forward), lerpSpeed);
			yRot.rotation = Quaternion.Lerp(yRot.rotation, Quaternion.LookRotation(vector), lerpSpeed);
		}
	}

	public bool ForceHolster
	{
		get
		{
			return m_forceHolster;
		}
		// Setting true switches the current weapon to the holster slot. Setting false only clears
		// the flag and does not restore the previous weapon.
		set
		{
			if (value)
			{
				m_weaponHandler.CurrentWeapon = Pickup.EquipSlots.HolsterSlot;
			}
			m_forceHolster = value;
		}
	}

	public Torso Torso => m_torso;

	/// <summary>
	/// Unlike m_hip, this searches the children on every access.
	/// </summary>
	public Hip Hip => GetComponentInChildren<Hip>();

	private void Update()
	{
		// Counting stops at the first value at or below zero, so it can end slightly negative. For
		// example, 0.5 with 0.2-second frames becomes 0.3, then 0.1, then -0.1, and stops.
		if (cantAttackFor > 0f)
		{
			cantAttackFor -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Returns true when any of the interface, minimap, blessing menu, buy menu or healing flags is
	/// set. The flags are tested in order, and the first true one returns.
	/// </summary>
	public static bool IsInterface()
	{
		if (usingInterface)
		{
			return true;
		}
		if (MapHandler.isMiniMap)
		{
			return true;
		}
		if (BlessingsMenu.IsOpen)
		{
			return true;
		}
		if (CA_BuyMenu.IsOpen)
		{
			return true;
		}
		if (Minigame_Healing.isHealing)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Linear search by exact name: the first match wins, and defaultValue is returned for a name
	/// that was never saved.
	/// </summary>
	internal float LoadFloat(string floatName, float defaultValue)
	{
		for (int i = 0; i < savedFloats.Count; i++)
		{
			if (savedFloats[i].floatName == floatName)
			{
				return savedFloats[i].value;
			}
		}
		return defaultValue;
	}

	/// <summary>
	/// Outside a network match, every object is treated as owned by the local player. Online, the
	/// result is null when the object has no NetworkOwner or its owner root is null. Otherwise it
	/// is the Player on that root, which may itself be null.
	/// </summary>
	internal static Player GetNetWorkOwner(GameObject objectAsking)
	{
		if (!PhotonServerConnector.IsNetworkMatch)
		{
			return localPlayer;
		}
		NetworkOwner component = objectAsking.GetComponent<NetworkOwner>();
		if (component == null || component.OwnerRoot() == null)
		{
			return null;
		}
		return component.OwnerRoot().GetComponent<Player>();
	}

	/// <summary>
	/// Overwrites the first entry with the same name and otherwise appends, so names added through
	/// this method stay unique.
	/// </summary>
	internal void SaveFloat(string floatName, float valueToSave)
	{
		for (int i = 0; i < savedFloats.Count; i++)
		{
			if (savedFloats[i].floatName == floatName)
			{
				savedFloats[i].value = valueToSave;
				return;
			}
		}
		savedFloats.Add(new SavedFloat(floatName, valueToSave));
	}

	/// <summary>
	/// In a network match or boss fight, Initialize is not called here; only the weapon debugger is
	/// disabled, and only if it is already assigned. In every case the inventory is created and
	/// initialised after any Initialize call, and the rotation transforms are taken from the mouse
	/// look components.
	/// </summary>
	private void Awake()
	{
		HasControl component = GetComponent<HasControl>();
		if (!PhotonServerConnector.IsNetworkMatch && !BossFightHandler.IN_BOSS_FIGHT)
		{
			if (component.hasControl)
			{
				Initialize(local: true);
			}
			else
			{
				Initialize(local: false);
			}
		}
		else if ((bool)m_weaponDebugger)
		{
			m_weaponDebugger.enabled = false;
		}
		m_inventory = new Inventory();
		input = GetComponent<InputHandler>();
		standingData = GetComponent<StandingDataHandler>();
		m_inventory.Initialize(this);
		anim = GetComponent<AnimationHandler>();
		xRot = GetComponentInChildren<TABG.RotateByMouseInput>().transform;
		yRot = GetComponentInChildren<TABG.MouseYLook>().transform;
	}

	/// <summary>
	/// By default, newPos is where the hip should end up, and the whole root is shifted by the
	/// hip's offset to it. A hip at (10,0,0) and a newPos of (12,1,0) move the root by (2,1,0).
	/// With posIsDelta, the root moves by newPos directly.
	/// </summary>
	public void MovePlayer(Vector3 newPos, bool posIsDelta = false)
	{
		Vector3 position = Hip.transform.position;
		Vector3 vector = newPos - position;
		if (posIsDelta)
		{
			vector = newPos;
		}
		base.transform.position += vector;
		// Each MakeSureIDontGoThroughThings in the hierarchy is reset only after the root has
		// moved.
		MakeSureIDontGoThroughThings[] componentsInChildren = base.transform.GetComponentsInChildren<MakeSureIDontGoThroughThings>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].ResetMe();
		}
	}

	/// <summary>
	/// Finds the subsystem components on this object or its children. m_playerCamera includes
	/// inactive children, and the studio listener and post-processing behaviour are read from that
	/// camera, so the camera must exist before the enabled flags below are set.
	/// </summary>
	public void Initialize(bool local)
	{
		vehicleFollower = GetComponentInChildren<VehicleFollower>();
		skyDiving = GetComponent<Skydiving>();
		playerEffects = GetComponentInChildren<PlayerEffects>();
		m_sitting = GetComponent<Sitting>();
		m_interactionHandler = GetComponent<InteractionHandler>();
		m_playerModel = base.transform.FindChildRecursively("TabsUnit");
		m_playerCamera = base.transform.GetComponentInChildren<PlayerCamera>(includeInactive: true);
		m_hasControl = base.transform.GetComponent<HasControl>();
		m_torso = base.transform.GetComponentInChildren<Torso>();
		m_hip = base.transform.GetComponentInChildren<Hip>();
		footLeft = base.transform.GetComponentInChildren<FootLeft>();
		footRight = base.transform.GetComponentInChildren<FootRight>();
		m_holding = GetComponent<Holding>();
		m_weaponDebugger = GetComponent<WeaponDebugger>();
		m_weaponHandler = GetComponent<WeaponHandler>();
		m_healing = GetComponent<Healing>();
		m_characterGearHandler = GetComponent<CharacterGearHandler>();
		m_rightHand = GetComponentInChildren<HandRight>();
		m_head = GetComponentInChildren<Head>();
		m_playerDeath = GetComponent<PlayerDeath>();
		m_studioListener = m_playerCamera.GetComponent<StudioListener>();
		UnityEngine.PostProcessing.PostProcessingBehaviour component = m_playerCamera.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
		m_player2dSFX = GetComponentInChildren<Player2dSFX>();
		m_resurection = GetComponent<Resurection>();
		m_altarSummon = GetComponent<AltarReviveHandler>();
		m_cameraMovement = GetComponentInChildren<CameraMovement>();
		BlessingMenu = GetComponentInChildren<BlessingsMenu>();
		rigHolder = GetComponent<RigidbodyHolder>();
		// Only the local character's camera keeps its audio listener and post-processing enabled.
		m_studioListener.enabled = local;
		component.enabled = local;
		if (local)
		{
			// The static reference holds whichever player made the most recent local Initialize
			// call.
			localPlayer = this;
			m_head.gameObject.SetLayerRecursively(13, -1, false);
			m_playerModel.gameObject.layer = 13;
			m_characterCamera = GetComponentInChildren<UICharacterCamera>();
			m_characterCamera.Initialize();
			// The inventory prefab is spawned only outside the MainMenu scene and only when no
			// InventoryUI instance exists yet.
			if (UnityEngine.Application.loadedLevelName != "MainMenu" && InventoryUI.instance == null)
			{
				UnityEngine.Object.Instantiate(m_inventoryPrefab);
			}
		}
	}

	/// <summary>
	/// Does nothing unless an InventoryUI exists. The local player gets SpawnLocalPlayer before the
	/// SpawnPlayer call that every player gets, and each call is skipped when no spawn action
	/// instance exists.
	/// </summary>
	private void Start()
	{
		if (!(InventoryUI.instance == null))
		{
			GlobalInstance<GangstaModeHandler>.Instance.RegisterNewPlayer(this);
			if (localPlayer == this)
			{
				GM_SpawnPlayerAction.instance?.SpawnLocalPlayer(base.gameObject);
			}
			GM_SpawnPlayerAction.instance?.SpawnPlayer(base.gameObject);
		}
	}

	/// <summary>
	/// Acts only when an AssignAllStreamers exists in the scene: the hip goes to a streamer, the
	/// torso body becomes kinematic, and gravity on the root is switched off.
	/// </summary>
	public void LockPlayer()
	{
		AssignAllStreamers assignAllStreamers = UnityEngine.Object.FindObjectOfType<AssignAllStreamers>();
		if ((bool)assignAllStreamers)
		{
			assignAllStreamers.AssignToStreamer(m_hip.transform);
			Torso.GetComponent<Rigidbody>().isKinematic = true;
			base.transform.root.GetComponent<Gravity>().enabled = false;
		}
	}

	private void OnDestroy()
	{
		// Checked first, so unregistering is skipped when no handler exists.
		if (GlobalInstance<GangstaModeHandler>.HasInstance)
		{
			GlobalInstance<GangstaModeHandler>.Instance.UnregisterPlayer(this);
		}
		if (m_SpawnedInventory != null)
		{
			UnityEngine.Object.Destroy(m_SpawnedInventory);
		}
	}

	/// <summary>
	/// Adds or subtracts statMods through CharacterStatMods' operators. The rigs are rescaled only
	/// when health or size changes and changeSize is true; for example, healthAdd 0 with
	/// sizeMultiplier 1 skips the rescale. Self-knockback is recomputed on every call.
	/// </summary>
	internal void ChangeStats(CharacterStatMods statMods, bool add, bool changeSize = true)
	{
		if (add)
		{
			stats += statMods;
		}
		else
		{
			stats -= statMods;
		}
		if ((statMods.healthAdd != 0f || statMods.sizeMultiplier != 1f) && changeSize)
		{
			GetComponentInChildren<RigidbodyToggler>().ScaleRigs(GetHealth());
		}
		// The multiplier is the inverse of health: a health of 2 gives 0.5, and a health of 0
		// gives infinity under float division.
		stats.selfKnockbackMultiplier = 1f / stats.Health();
	}

	/// <summary>
	/// Reapplies the rig rescale and the knockback recomputation without changing the stats.
	/// </summary>
	internal void StatsChanged()
	{
		GetComponentInChildren<RigidbodyToggler>().ScaleRigs(GetHealth());
		stats.selfKnockbackMultiplier = 1f / stats.Health();
	}

	/// <summary>
	/// Returns a scale factor rather than a health value: (1 + 0.5 * (health^0.7 - 1)) *
	/// sizeMultiplier. Health 1 at size 1 gives 1; health 2 gives 2^0.7 ≈ 1.62, so 1 + 0.31 ≈ 1.31.
	/// </summary>
	private float GetHealth()
	{
		float num = Mathf.Pow(stats.Health(), 0.7f) - 1f;
		num *= 0.5f;
		return (1f + num) * stats.sizeMultiplier;
	}

	/// <summary>
	/// Overwrites the remaining time rather than extending it, so a shorter duration can shorten an
	/// active lockout.
	/// </summary>
	internal void DontAttackFor(float duration)
	{
		cantAttackFor = duration;
	}
}
