/*
 * Describes an item that can lie in the world, be carried or be equipped: flag and enum fields say
 * which slots, attachment point and category it belongs to, and a network index identifies it.
 * Start registers each started instance with PickupManager and OnDestroy unregisters it, so the
 * manager's set follows the object's lifetime. Strip and SpawnStrip reduce a full item to a
 * stripped form by destroying or disabling physics, camera and behaviour components in its
 * hierarchy. MovePickup, TurnOn and TurnOff move or activate the whole game object.
 */
using System;
using UnityEngine;

public class Pickup : MonoBehaviour
{
	/// <summary>
	/// Each slot is a distinct bit, so one value can hold several slots at once; for example
	/// WeaponSlot01 | WeaponSlot02 is 0x3, and None (0) means no slot.
	/// </summary>
	[Flags]
	public enum EquipSlots
	{
		None = 0x0,
		WeaponSlot01 = 0x1,
		WeaponSlot02 = 0x2,
		WeaponSlot03 = 0x4,
		ThrowableSlot = 0x8,
		HeadSlot = 0x10,
		ArmorSlot = 0x20,
		HolsterSlot = 0x40,
		BlessingSlot01 = 0x80,
		BlessingSlot02 = 0x100,
		BlessingSlot03 = 0x200
	}

	public enum WeaponType
	{
		Health,
		Grenade,
		WeaponAttatchment,
		Weapon,
		OtherConsumable,
		Armor,
		Ammo,
		Blessing
	}

	public enum AttatchSlot
	{
		None,
		Barrel,
		Scope,
		Mag,
		Underbarrel,
		SideBarrel
	}

	public int NetworkIndex => m_NetworkIndex;

	/// <summary>
	/// Looks the camera up once and caches it. Unity's null check also treats a destroyed camera as
	/// null, so the lookup runs again then. It also runs again on every access while no
	/// EquipableCamera exists among the children.
	/// </summary>
	public EquipableCamera Equipablecamera
	{
		get
		{
			if (equipablecamera == null)
			{
				equipablecamera = GetComponentInChildren<EquipableCamera>();
			}
			return equipablecamera;
		}
	}

	internal void TurnOn()
	{
		base.gameObject.SetActive(value: true);
	}

	internal void TurnOff()
	{
		base.gameObject.SetActive(value: false);
	}

	public void InitNetworkIndex(int index)
	{
		m_NetworkIndex = index;
	}

	public void KillAllCollisions()
	{
	}

	/// <summary>
	/// If a trajectory calculator is present, it receives the same delta as the transform.
	/// </summary>
	public void MovePickup(Vector3 delta)
	{
		base.transform.position += delta;
		TrejectoryCalculator component = GetComponent<TrejectoryCalculator>();
		if ((bool)component)
		{
			component.Move(delta);
		}
	}

	/// <summary>
	/// Fetched with GetComponent on each access and not cached; null when the object has no Gun.
	/// </summary>
	public Gun Gun => base.transform.GetComponent<Gun>();

	public TABGWeapon TABGWeapon => base.transform.GetComponent<TABGWeapon>();

	/// <summary>
	/// Marks the item as carried on the back and removes its Rigidbody, then walks every
	/// MonoBehaviour in the hierarchy. Destroyed entries and EquipableCamera are skipped, Pickup
	/// components stay but lose interaction, WeaponModelRoot stays, and everything else is
	/// destroyed.
	/// </summary>
	public void Strip(Player player)
	{
		onBack = true;
		UnityEngine.Object.Destroy(GetComponent<Rigidbody>());
		MonoBehaviour[] componentsInChildren = GetComponentsInChildren<MonoBehaviour>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (!componentsInChildren[i] || componentsInChildren[i].GetType() == typeof(EquipableCamera))
			{
				continue;
			}
			// This is an exact type comparison, so a subclass of Pickup is not kept here and falls
			// through to the destroy check.
			if (componentsInChildren[i].GetType() == typeof(Pickup))
			{
				Pickup pickup = (Pickup)componentsInChildren[i];
				if ((bool)pickup)
				{
					pickup.canInteract = false;
					continue;
				}
			}
			if (!(componentsInChildren[i].GetType() == typeof(WeaponModelRoot)))
			{
				UnityEngine.Object.Destroy(componentsInChildren[i]);
			}
		}
		// RedDot components are destroyed in a separate pass after the loop.
		RedDot[] componentsInChildren2 = GetComponentsInChildren<RedDot>();
		foreach (RedDot obj in componentsInChildren2)
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	/// <summary>
	/// If a Rigidbody is present, it is removed, and shadows are switched off on every renderer.
	/// The listed camera, audio, physics and holding components are destroyed. Finally every
	/// remaining MonoBehaviour except Pickup and ProjectileSyncWatcher is disabled rather than
	/// destroyed.
	/// </summary>
	public void SpawnStrip()
	{
		// The layer mask and its flag are static and shared by all pickups, so only the first call
		// builds the mask, from the Map and Terrain layer bits.
		if (!hasLayers)
		{
			staticLayermask = (LayerMask)((1 << LayerMask.NameToLayer("Map")) | (1 << LayerMask.NameToLayer("Terrain")));
			hasLayers = true;
		}
		Rigidbody component = GetComponent<Rigidbody>();
		if ((bool)component)
		{
			UnityEngine.Object.Destroy(component);
		}
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		AudioListener[] componentsInChildren2 = GetComponentsInChildren<AudioListener>();
		foreach (AudioListener obj in componentsInChildren2)
		{
			UnityEngine.Object.Destroy(obj);
		}
		UnityEngine.PostProcessing.PostProcessingBehaviour[] componentsInChildren3 = GetComponentsInChildren<UnityEngine.PostProcessing.PostProcessingBehaviour>();
		foreach (UnityEngine.PostProcessing.PostProcessingBehaviour obj2 in componentsInChildren3)
		{
			UnityEngine.Object.Destroy(obj2);
		}
		FlareLayer[] componentsInChildren4 = GetComponentsInChildren<FlareLayer>();
		foreach (FlareLayer obj3 in componentsInChildren4)
		{
			UnityEngine.Object.Destroy(obj3);
		}
		Camera[] componentsInChildren5 = GetComponentsInChildren<Camera>();
		foreach (Camera obj4 in componentsInChildren5)
		{
			UnityEngine.Object.Destroy(obj4);
		}
		PhysicsFaker[] componentsInChildren6 = GetComponentsInChildren<PhysicsFaker>();
		foreach (PhysicsFaker obj5 in componentsInChildren6)
		{
			UnityEngine.Object.Destroy(obj5);
		}
		HoldableObject[] componentsInChildren7 = GetComponentsInChildren<HoldableObject>();
		foreach (HoldableObject obj6 in componentsInChildren7)
		{
			UnityEngine.Object.Destroy(obj6);
		}
		EquipableCamera[] componentsInChildren8 = GetComponentsInChildren<EquipableCamera>();
		foreach (EquipableCamera obj7 in componentsInChildren8)
		{
			UnityEngine.Object.Destroy(obj7);
		}
		PID[] componentsInChildren9 = GetComponentsInChildren<PID>();
		foreach (PID obj8 in componentsInChildren9)
		{
			UnityEngine.Object.Destroy(obj8);
		}
		DragHandler[] componentsInChildren10 = GetComponentsInChildren<DragHandler>();
		foreach (DragHandler obj9 in componentsInChildren10)
		{
			UnityEngine.Object.Destroy(obj9);
		}
		SetWobblerIfHeld[] componentsInChildren11 = GetComponentsInChildren<SetWobblerIfHeld>();
		foreach (SetWobblerIfHeld obj10 in componentsInChildren11)
		{
			UnityEngine.Object.Destroy(obj10);
		}
		AlternativeHoldingData[] componentsInChildren12 = GetComponentsInChildren<AlternativeHoldingData>();
		foreach (AlternativeHoldingData obj11 in componentsInChildren12)
		{
			UnityEngine.Object.Destroy(obj11);
		}
		RedDot[] componentsInChildren13 = GetComponentsInChildren<RedDot>();
		foreach (RedDot obj12 in componentsInChildren13)
		{
			UnityEngine.Object.Destroy(obj12);
		}
		Recoil[] componentsInChildren14 = GetComponentsInChildren<Recoil>();
		foreach (Recoil obj13 in componentsInChildren14)
		{
			UnityEngine.Object.Destroy(obj13);
		}
		SetInertiaTension[] componentsInChildren15 = GetComponentsInChildren<SetInertiaTension>();
		foreach (SetInertiaTension obj14 in componentsInChildren15)
		{
			UnityEngine.Object.Destroy(obj14);
		}
		// These are exact type checks again, so a subclass of Pickup or ProjectileSyncWatcher is
		// disabled like any other behaviour.
		MonoBehaviour[] componentsInChildren16 = GetComponentsInChildren<MonoBehaviour>();
		for (int i = 0; i < componentsInChildren16.Length; i++)
		{
			if ((bool)componentsInChildren16[i] && componentsInChildren16[i].GetType() != typeof(Pickup) && componentsInChildren16[i].GetType() != typeof(Landfall.Network.ProjectileSyncWatcher))
			{
				componentsInChildren16[i].enabled = false;
			}
		}
	}

	private void Awake()
	{
	}

	private void Start()
	{
		// The two conditions are complementary, so a started Pickup is registered in both offline
		// and networked matches.
		if (!Landfall.Network.PhotonServerConnector.IsNetworkMatch)
		{
			PickupManager.RegisterPickup(this);
		}
		if (Landfall.Network.PhotonServerConnector.IsNetworkMatch)
		{
			PickupManager.RegisterPickup(this);
		}
	}

	/// <summary>
	/// Pairs with the registration in Start, so the manager drops the pickup when it is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		PickupManager.UnregisterPickup(this);
	}

	public void DisableInteraction()
	{
		canInteract = false;
	}

	public void Kill()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public bool NetworkSyncThis;

	public bool ignoreNetworking;

	public static bool hasLayers;

	public static LayerMask staticLayermask;

	public string itemName = string.Empty;

	public Pickup.EquipSlots equipSlots;

	public Pickup.EquipSlots prefredSlot;

	public bool canExistAttatchedOrEquiped = true;

	public Pickup.AttatchSlot attatchSlot;

	public Pickup.WeaponType weaponType;

	public bool canExistInInventory;

	public bool bulletProofOnBack;

	public bool shouldNotBeCulled;

	[SerializeField]
	private int m_NetworkIndex;

	public int m_itemIndex;

	/// <summary>
	/// The range only limits the inspector slider; values assigned from code are not clamped.
	/// </summary>
	[Range(1f, 1000f)]
	public int m_quanitity;

	public bool stackable = true;

	[HideInInspector]
	public bool onBack;

	public bool canInteract = true;

	[HideInInspector]
	public CircleHandler m_circleHandler;

	private EquipableCamera equipablecamera;

	private bool m_isHidden;

	public LayerMask mask;

	internal bool hasBeenPickedUp;
}
