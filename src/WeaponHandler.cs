/*
 * Manages a player's weapon objects: which equip slot is active, the in-hand copies, the holstered
 * copies on the back, dual wielding across slots two and three, and a throwable held as a preview
 * in the right hand. A local slot change goes through the CurrentWeapon setter into
 * OnWeaponChanged, which destroys every spawned copy with KillAllWeapons and then rebuilds them
 * from the inventory, so copies are recreated rather than moved. Remote players are rebuilt from
 * item indices by NetworkChangeWeapons and the NetworkRemote spawners instead. Update reads local
 * input and syncs aim-down-sights to the camera mask, while attacks park their network shot data
 * until DidShoot collects it.
 */
using System.Collections.Generic;
using UnityEngine;
using Landfall.Network;
using TABGPhoton;

public class WeaponHandler : MonoBehaviour {
	/// <summary>
	/// Filled through SetWeapon: right is the main hand, left only while dual wielding. Every
	/// rebuild nulls both first, so attacks and reloads see no weapon until the new copies are
	/// equipped.
	/// </summary>
	[HideInInspector]public Weapon leftWeapon;
	[HideInInspector]public Weapon rightWeapon;
	/// <summary>
	/// Sight transform of the main-hand weapon. A ScopeADS child wins over an ADS child, and it is
	/// null when neither exists.
	/// </summary>
	[HideInInspector]public Transform gunADS;
	[HideInInspector]public float ADSFOV;
	/// <summary>
	/// Red dot FOV, else the scope camera's FOV, else 0 when the main-hand weapon has neither.
	/// </summary>
	[HideInInspector]public float SCOPEADSFOV;
	/// <summary>
	/// Update swaps these two masks onto the camera according to the right weapon's ADS state.
	/// </summary>
	public LayerMask m_fullMask;
	public LayerMask m_adsMask;

	Camera m_camera;
	private Player player;
	private Holding m_holding;
	private InteractionHandler interactionHandler;
	private Transform weapon01OnBack;
	private Transform weapon02OnBack;
	private Transform weapon03OnBack;
	private CameraMovement camMove;
	Sitting sitting;
	MeleeWeapon leftPunch;
	MeleeWeapon rightPunch;
	PlayerDeath death;
	ProgressBar progress;
	/// <summary>
	/// Visual copy of the throwable in the right hand; its Pickup component is destroyed, so only
	/// the object remains. It is destroyed on every slot change and in KillAllWeapons.
	/// </summary>
	public Transform m_throwingObjectPreview;
	Swimming swimming;
	private Pickup.EquipSlots currentWeapon = Pickup.EquipSlots.WeaponSlot01;    
	/// <summary>
	/// Subscribers added through AddOnChangedWeaponAction; invoked at the end of OnWeaponChanged
	/// for every slot, the throwable slot included.
	/// </summary>
	private System.Action<Pickup.EquipSlots> m_OnChangedWeaponAction;
	TABGInput.PlayerActions m_PlayerActions;
	PlayerAltFireHandler altFireHandler;

	public System.Action <int, int, bool> ReloadAction;

	public bool isDualWeilding = false;

	void Awake()
	{

		altFireHandler = GetComponentInChildren<PlayerAltFireHandler>();
		sitting = GetComponent<Sitting>();
		death = GetComponent<PlayerDeath>();

        interactionHandler = GetComponent<InteractionHandler>();
		player = GetComponent<Player>();

		camMove = GetComponentInChildren<CameraMovement>();

		// GetComponentInChildren returns null when no HandRight or HandLeft exists, so both hands
		// must be present or these chained calls throw.
		rightPunch = GetComponentInChildren<HandRight>().GetComponent<MeleeWeapon>();
		leftPunch = GetComponentInChildren<HandLeft>().GetComponent<MeleeWeapon>();
		progress = GetComponentInChildren<ProgressBar>();


		swimming = GetComponent<Swimming>();

		// includeInactive is true, so the camera is found even while its object is disabled.
		m_camera = GetComponentInChildren<PlayerCamera>(true).GetComponent<Camera>();


		m_holding = GetComponent<Holding>();
	}


	void Start()
	{
		// Update reads all input through this cached instance; Unity runs Start before the first
		// Update.
		m_PlayerActions = TABGInput.PlayerActions.Instance;

	}

	public Pickup.EquipSlots CurrentWeapon
	{
		get
		{
			return currentWeapon;
		}
		set
		{
			// The preview is dropped before the ForceHolster check, so even a blocked change
			// removes the held throwable.
			if (m_throwingObjectPreview)
			{
				Destroy(m_throwingObjectPreview.gameObject);
			}
			if (player.ForceHolster)
			{
				return;
			}
			// currentWeapon is only assigned at the end, so CurrentWeapon still reports the old
			// slot while OnWeaponChanged runs.
			OnWeaponChanged(value);
			// For the holster slot, OnWeaponChanged has already rebuilt; this kills everything
			// again and respawns all three back copies, so both slots end with nothing in hand.
			if ((value == Pickup.EquipSlots.ThrowableSlot || value == Pickup.EquipSlots.HolsterSlot))
			{
				rightWeapon = null;
				leftWeapon = null;
				KillAllWeapons();
				SpawnWeaponOnBack(Pickup.EquipSlots.WeaponSlot01);
				SpawnWeaponOnBack(Pickup.EquipSlots.WeaponSlot02);
				SpawnWeaponOnBack(Pickup.EquipSlots.WeaponSlot03);

				if (value == Pickup.EquipSlots.ThrowableSlot)
				{

					Pickup pickup = player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.ThrowableSlot);

					if (pickup)
					{
						// The copy is parented to the right hand, faces along the hand's right
						// axis and sits at the hand's first child.
						Pickup pickup2 = GameObject.Instantiate(pickup.gameObject).GetComponent<Pickup>();
						pickup2.transform.parent = player.m_rightHand.transform;
						pickup2.transform.rotation = Quaternion.LookRotation(player.m_rightHand.transform.right);
						pickup2.transform.position = player.m_rightHand.transform.GetChild(0).position;
						interactionHandler.RecenterObject(pickup2.gameObject);

						// Only the local player's copy is moved to layer 13.
						if(player == Player.localPlayer)
						{
							pickup2.gameObject.SetLayerRecursively(13);
						}
						
						// Without its Rigidbody the preview follows the hand instead of being
						// simulated.
						Rigidbody rb = pickup2.GetComponent<Rigidbody>();
						if (rb)
						{
							Destroy(rb);
						}

						m_throwingObjectPreview = pickup2.transform;
						m_throwingObjectPreview.gameObject.SetActive(true);
						// This destroys only the Pickup component of the copy, not its GameObject.
						Destroy(pickup2);
					}
				}
			}
			if (player == Player.localPlayer)
			{
				InventoryUI.RepaintInventory();
			}

			currentWeapon = value;
		}
	}

	/// <summary>
	/// The magazine size is scaled and truncated: 30 with multiplier 1.5 gives 45, with 1.25 gives
	/// 37.
	/// </summary>
	public void OnReload(int bulletsBefore, int magSize) {
		if(ReloadAction != null) {
			ReloadAction(bulletsBefore, (int)(magSize * player.stats.magSizeMultiplier), isDualWeilding);
		}
	}

	public void OnWeaponChanged(Pickup.EquipSlots newSlot)
	{
		// The throwable slot skips the whole rebuild and only fires the change callback.
		if (newSlot != Pickup.EquipSlots.ThrowableSlot)
		{

			rightWeapon = null;
			leftWeapon = null;

			KillAllWeapons();

			// Dual stays on only if slots two and three both hold items whose prefredSlot is
			// WeaponSlot03. A failed check also clears the inventory flag, so the toggle must be
			// pressed again later.
			bool dual = player.m_inventory.dualWielding;

			
			if(dual){

				var w1 = player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot02);
				var w2 = player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot03);

				if(!w1)
					dual = false;
				if(!w2)
					dual = false;

				if(w1 && w1.prefredSlot != Pickup.EquipSlots.WeaponSlot03)
                    dual = false;

            	if(w2 && w2.prefredSlot != Pickup.EquipSlots.WeaponSlot03)
					dual = false;

				if(!dual){
					player.m_inventory.dualWielding = false;
				}
			}

			// Selecting slot one turns dual off for this rebuild only. The inventory flag is kept,
			// so returning to slot two or three re-enables dual if the items still qualify.
			if (newSlot != Pickup.EquipSlots.WeaponSlot01)
			{
				SpawnWeaponOnBack(Pickup.EquipSlots.WeaponSlot01);
			}
			else
			{
				dual = false;
			}

			isDualWeilding = dual;
			
			// In dual mode neither slot two nor three goes on the back, since both are held.
			if (newSlot != Pickup.EquipSlots.WeaponSlot02 && !dual)
			{
				SpawnWeaponOnBack(Pickup.EquipSlots.WeaponSlot02);
			}
			if (newSlot != Pickup.EquipSlots.WeaponSlot03 && !dual)
			{
				SpawnWeaponOnBack(Pickup.EquipSlots.WeaponSlot03);
			}

			// A fresh instantiation has default state, so ammo and fire mode are restored from the
			// inventory. Recording the copy lets KillAllWeapons find and destroy it later.
			Pickup pickup = player.m_inventory.GetEquipmentInSlot(newSlot);
			

			if (pickup)
			{
				
				pickup = SpawnWeapon(pickup, newSlot, true);
				pickup.TABGWeapon.Setup(newSlot, dual, player);
				Gun gun = pickup.Gun;

				if (gun)
				{
					gun.bullets = player.m_inventory.GetWeaponAmmo(newSlot);
					gun.currentFireMode = player.m_inventory.GetWeaponFireMode(newSlot);
				}
				player.m_inventory.SetEquipmentPickup(newSlot, pickup.gameObject);
				player.m_interactionHandler.Equip(pickup);
			}
			else
			{
				player.m_interactionHandler.Equip(null, dual);
			}

			// The off hand takes the other of slots two and three: newSlot 2 puts slot three in
			// the off hand, newSlot 3 puts slot two there. Its InvertThis child is mirrored on x.
			if (dual)
			{

				Pickup.EquipSlots weapon02Slot = Pickup.EquipSlots.WeaponSlot03;
				if (newSlot == Pickup.EquipSlots.WeaponSlot03)
				{
					weapon02Slot = Pickup.EquipSlots.WeaponSlot02;
				}
				pickup = player.m_inventory.GetEquipmentInSlot(weapon02Slot);

				if (pickup)
				{
					pickup = SpawnWeapon(pickup, weapon02Slot, true);
					InvertThis wepInverter = pickup.GetComponentInChildren<InvertThis>();
					if (wepInverter)
					{
						wepInverter.transform.localScale = new Vector3(-1, 1, 1);
					}
					pickup.TABGWeapon.Setup(weapon02Slot, dual, player);
					Gun gun = pickup.Gun;
					if (gun)
					{
						gun.bullets = player.m_inventory.GetWeaponAmmo(weapon02Slot);
						gun.currentFireMode = player.m_inventory.GetWeaponFireMode(weapon02Slot);
                    }

					if (pickup.TABGWeapon)
					{
						player.m_inventory.SetEquipmentPickup(weapon02Slot, pickup.gameObject);
						player.m_interactionHandler.Equip2(pickup);
					}
				}
			}
		}

		// Runs for every slot, after any rebuild.
		if(m_OnChangedWeaponAction != null)
		{
			m_OnChangedWeaponAction(newSlot);
		}
	}


	internal void AltFireRelease()
	{
		// Alt fire is ignored while swimming and for any player other than the local one.
		if (swimming.isSwimming) return;
		if (player != Player.localPlayer) return;

		altFireHandler.CallRelease();
	}

	internal void AltFireClick()
	{
		if (swimming.isSwimming) return;
		if (player != Player.localPlayer) return;
		altFireHandler.CallClick();
	}

	internal void ResetWeapons()
	{
		// Does nothing while dead or downed.
		if (player.m_playerDeath.dead)
		{
			return;
		}
		if (player.m_playerDeath.isDown)
		{
			return;
		}
		// DestroyImmediate removes the hand joints now rather than at frame end, before
		// OnWeaponChanged equips again in the same frame.
		if(m_holding.leftHandJoint) DestroyImmediate(m_holding.leftHandJoint);
		if(m_holding.rightHandJoint) DestroyImmediate(m_holding.rightHandJoint);

        // Calls OnWeaponChanged directly, bypassing the setter, so ForceHolster and the preview
        // handling do not apply.
        OnWeaponChanged(CurrentWeapon);
	}

	/// <summary>
	/// For each weapon slot this destroys the recorded copy and clears the record, then does the
	/// same for the preview. Unity's Destroy is deferred to frame end, so old and new copies
	/// coexist until then.
	/// </summary>
	public void KillAllWeapons()
	{
		GameObject weapon01 = player.m_inventory.GetEquipmentPickup(Pickup.EquipSlots.WeaponSlot01);
		if (weapon01)
		{
			Destroy(weapon01);
		}
		player.m_inventory.SetEquipmentPickup(Pickup.EquipSlots.WeaponSlot01, null);
		GameObject weapon02 = player.m_inventory.GetEquipmentPickup(Pickup.EquipSlots.WeaponSlot02);
		if (weapon02)
		{
			Destroy(weapon02);
		}
		player.m_inventory.SetEquipmentPickup(Pickup.EquipSlots.WeaponSlot02, null);
		GameObject weapon03 = player.m_inventory.GetEquipmentPickup(Pickup.EquipSlots.WeaponSlot03);
		if (weapon03)
		{
			Destroy(weapon03);
		}
		player.m_inventory.SetEquipmentPickup(Pickup.EquipSlots.WeaponSlot03, null);
		
		if (m_throwingObjectPreview)
		{
			Destroy(m_throwingObjectPreview.gameObject);
		}
		player.m_inventory.SetEquipmentPickup(Pickup.EquipSlots.ThrowableSlot, null);
		
		
	}

	/// <summary>
	/// An empty slot is a no-op. Otherwise the copy is recorded in the inventory, stripped for this
	/// player and given HolsterWobble.
	/// </summary>
	public void SpawnWeaponOnBack(Pickup.EquipSlots slot)
	{
		Pickup pickup = player.m_inventory.GetEquipmentInSlot(slot);
		if (!pickup)
		{
			return;
		}
		Pickup pickup2 = SpawnWeapon(pickup, slot);
		player.m_inventory.SetEquipmentPickup(slot, pickup2.gameObject);
		pickup2.Strip(player);
		pickup2.gameObject.AddComponent<HolsterWobble>();
	}

	/// <summary>
	/// Returns null for a null prefab, and the callers check for that first. active true keeps the
	/// copy in hand; false holsters it at the slot's back point.
	/// </summary>
	Pickup SpawnWeapon(Pickup p, Pickup.EquipSlots slot, bool active = false)
	{
		if (!p)
		{
			return null;
		}

		Pickup pickup = GameObject.Instantiate(p.gameObject, Vector3.zero, Quaternion.identity).GetComponent<Pickup>();
		pickup.shouldNotBeCulled = true;
		pickup.GetComponent<Rigidbody>().isKinematic = false;
		if (player == Player.localPlayer)
		{
			pickup.Equipablecamera.On(slot);
		}
		// GetAllAttatchedSlots fills list with item indices parallel to attatchSlots, so list[i]
		// is the item attached in the i-th slot. For remote players both stay empty and no
		// attachments are added here.
		int[] list = new int[0];
		Pickup.AttatchSlot[] attatchSlots = new Pickup.AttatchSlot[0];

		if (player == Player.localPlayer)
		{
			attatchSlots = player.m_inventory.GetAllAttatchedSlots(slot, out list);
		}
		
		for (int i = 0; i < attatchSlots.Length; i++)
		{
			WeaponAttatchment pickup2 = GameObject.Instantiate(player.m_inventory.GetPickupFromIndex(list[i]).gameObject).GetComponent<WeaponAttatchment>();
			if(Player.localPlayer == player)
			{
				pickup.TABGWeapon.Attatch(pickup2, active);
			}
			else
			{
				pickup.TABGWeapon.Attatch(pickup2, false);

			}
		}

		// Only local copies change layer: 21 while seated, otherwise 14, 15 or 16 by slot. Remote
		// copies keep the prefab's layers.
		if (player == Player.localPlayer)
		{
			if (sitting.isSeated)
			{
				pickup.gameObject.SetLayerRecursively(21);
			}
			else
			{
				switch (slot)
				{
					case Pickup.EquipSlots.WeaponSlot01:
						pickup.gameObject.SetLayerRecursively(14);
						break;
					case Pickup.EquipSlots.WeaponSlot02:
						pickup.gameObject.SetLayerRecursively(15);
						break;
					case Pickup.EquipSlots.WeaponSlot03:
						pickup.gameObject.SetLayerRecursively(16);
						break;
				}
			}
		}

		if (!active)
		{
			// Slots other than the three weapon slots match no case and are left unholstered.
			switch (slot)
			{
				case Pickup.EquipSlots.WeaponSlot01:
					pickup.TABGWeapon.Holster(player, TABGWeapon.GunHolsterPoint.Slot01);
					break;
				case Pickup.EquipSlots.WeaponSlot02:
					pickup.TABGWeapon.Holster(player, TABGWeapon.GunHolsterPoint.Slot02);
					break;
				case Pickup.EquipSlots.WeaponSlot03:
					pickup.TABGWeapon.Holster(player, TABGWeapon.GunHolsterPoint.Slot03);
					break;
			}
		}
		return pickup;
	}


	void FixedUpdate()
	{
		// Throw-holding updates are forwarded for any player, before the local-only checks below.
		if (m_throwingObjectPreview && CurrentWeapon == Pickup.EquipSlots.ThrowableSlot)
		{
			player.m_interactionHandler.OnHoldingThrowObjectFixedUpdate();
		}
    }

	void Update()
	{
		if (m_throwingObjectPreview && CurrentWeapon == Pickup.EquipSlots.ThrowableSlot)
		{
			player.m_interactionHandler.OnHoldingThrowObjectUpdate();
		}
		// Everything after this runs only for the local player while alive, not downed and not in
		// chat.
		if (Player.localPlayer == null || player != Player.localPlayer)
		{
			return;
		}
		if(death.isDown || death.dead){
			return;
		}
		if(TABGChat.inChat) {
			return;
		}
		// The toggle flips the inventory flag and reassigns the same slot so the setter rebuilds.
		// OnWeaponChanged may set the flag back to false if the items do not qualify.
		if (m_PlayerActions.ToggleDualWield.WasPressed)
		{
			player.m_inventory.dualWielding = !player.m_inventory.dualWielding;
			CurrentWeapon = CurrentWeapon;
		}
		// This else-if chain allows at most one slot change per frame. Pressing the current slot
		// key is ignored, except for the grenade key.
		if (m_PlayerActions.PrimarySlot.WasPressed && currentWeapon != Pickup.EquipSlots.WeaponSlot01)
		{
			CurrentWeapon = Pickup.EquipSlots.WeaponSlot01;
			InventoryUI.RepaintInventory();
		}
		else if (m_PlayerActions.SecondarySlot.WasPressed && currentWeapon != Pickup.EquipSlots.WeaponSlot02)
		{
			CurrentWeapon = Pickup.EquipSlots.WeaponSlot02;
			InventoryUI.RepaintInventory();
		}
		else if (m_PlayerActions.ThirdSlot.WasPressed && currentWeapon != Pickup.EquipSlots.WeaponSlot03)
		{
			CurrentWeapon = Pickup.EquipSlots.WeaponSlot03;
			InventoryUI.RepaintInventory();
		}
		else if (m_PlayerActions.GrenadeSlot.WasPressed)
		{
			// With an empty throwable slot, the first grenade type found is moved in with its full
			// inventory count.
			Pickup pickup = Player.localPlayer.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.ThrowableSlot);
			if (!pickup)
			{
				int[] grenades = Player.localPlayer.m_inventory.GetAllGrenadeTypesInInventory();
				Pickup oth = null;
				for (int i = 0; i < grenades.Length; i++)
				{
					oth = LootDatabase.Instance.GetDataEntry(grenades[0]).pickup;
					InventoryUI.RepaintInventory();
					break;
				}
				if (oth)
				{
					Player.localPlayer.m_inventory.PutObjectsInThrowSlot(oth.m_itemIndex, Player.localPlayer.m_inventory.GetCountOfItemInInventory(oth.m_itemIndex));
				}
			}
			else if (CurrentWeapon == Pickup.EquipSlots.ThrowableSlot && pickup.GetComponent<Grenade>())
			{
				// With a grenade already selected, its stack is returned and the next type after
				// it is chosen, wrapping around. For types [A,B,C] holding B: j=1 matches and
				// picks C. Holding C: j=2 is last, so A. With only [A] it picks A again.
				Player.localPlayer.m_inventory.RemoveObjectsInThrowSlot(pickup.m_itemIndex, Player.localPlayer.m_inventory.GetCountInThrowSlot(pickup.m_itemIndex));
				int[] array = Player.localPlayer.m_inventory.GetAllGrenadeTypesInInventory();
				Pickup oth = null;
				bool stuff = false;
				for (int j = 0; j < array.Length; j++)
				{
					oth = LootDatabase.Instance.GetDataEntry(array[j]).pickup;
					if (oth.m_itemIndex == pickup.m_itemIndex)
					{
						stuff = true;
					}
					if (j == array.Length - 1)
					{
						oth = LootDatabase.Instance.GetDataEntry(array[0]).pickup;
						break;
					}
					if (stuff)
					{
						oth = LootDatabase.Instance.GetDataEntry(array[j + 1]).pickup;
						break;
					}
				}
				if (oth)
				{
					Player.localPlayer.m_inventory.PutObjectsInThrowSlot(oth.m_itemIndex, Player.localPlayer.m_inventory.GetCountOfItemInInventory(oth.m_itemIndex));
				}
			}
			// Always switches to the throwable slot, even when nothing was put in it.
			CurrentWeapon = Pickup.EquipSlots.ThrowableSlot;
			InventoryUI.RepaintInventory();
		}
		else if (m_PlayerActions.Holster.WasPressed && currentWeapon != Pickup.EquipSlots.HolsterSlot)
		{
			CurrentWeapon = Pickup.EquipSlots.HolsterSlot;
			InventoryUI.RepaintInventory();
		}
		


		if (m_PlayerActions.Reload.WasPressed)
		{
			int leftOverBullets = 0;
			// The right gun reloads first; the left gun reloads only when that call returned a
			// positive leftover, and is passed that leftover.
			if (rightWeapon && rightWeapon.gun)
			{
				leftOverBullets = rightWeapon.gun.ReloadGun();
			}
			if (leftWeapon && leftWeapon.gun && leftOverBullets > 0)
			{
				leftWeapon.gun.ReloadGun(leftOverBullets);
			}
		}

		// Both weapons get the ADS state, but the camera mask follows only the right weapon. With
		// no right weapon the mask is left unchanged.
		if (camMove)
		{
			if (leftWeapon)
			{
				leftWeapon.isADS = camMove.ADS;
			}
			if (rightWeapon)
			{
				rightWeapon.isADS = camMove.ADS;
				if (rightWeapon.isADS)
				{
					m_camera.cullingMask = m_adsMask;
				}
				else
				{
					m_camera.cullingMask = m_fullMask;
				}
			}
		}
	}


	public void SetWeapon(Weapon g, bool mainHand)
	{
		if (mainHand)
		{
			rightWeapon = g;
			// ScopeADS is preferred over ADS; a RedDot overrides both FOVs and is enabled only for
			// the local player. ScopeCam is searched among active children only.
			ADS ads = g.GetComponentInChildren<ADS>();
			ScopeADS scopeAds = g.GetComponentInChildren<ScopeADS>();
			if (scopeAds)
			{
				gunADS = scopeAds.transform;
			}
			else
			{
				if (ads)
				{
					gunADS = ads.transform;
				}
				else
				{
					gunADS = null;
				}
			}
			ADSFOV = g.ADSFOV;
			ScopeCam scop = g.GetComponentInChildren<ScopeCam>(false);
			RedDot red = g.GetComponentInChildren<RedDot>();
			if (red)
			{
				if(player == Player.localPlayer)
				{
					red.enabled = true;
				}
				SCOPEADSFOV = red.FOV;
				ADSFOV = red.FOV;
			}
			else if (scop)
			{
				SCOPEADSFOV = scop.GetComponent<Camera>().fieldOfView;;
			}
			else
			{
				SCOPEADSFOV = 0;
			}
		}
		else
		{
			leftWeapon = g;
		}
		// Assigning the off hand sets dual on and the main hand sets it off. So the main hand must
		// be set before the off hand, or dual ends false.
		if(!mainHand){
			isDualWeilding = true;
		}	else 
		{
			isDualWeilding = false;
		}
		GetComponent<RigidbodyHolder>().FetchAllRigs();
    }

	/// <summary>
	/// Alternates the punching hand, starting with the right.
	/// </summary>
	bool punchRight = true;

	/// <summary>
	/// Passes true as the hold flag and returns after the first weapon that fires. It never
	/// punches.
	/// </summary>
	public void HoldAttack(bool shootWithRightGun, bool ADS)
	{
		if (swimming.isSwimming) return;
		if (player.cantAttackFor > 0f)
		{
			return;
		}
		if (shootWithRightGun)
		{
			if (rightWeapon)
			{

				rightWeapon.Attack( transform.root, ADS, true, null, SetNetworkShoot);
				return;
			}
		}
		else if (leftWeapon)
		{
			leftWeapon.Attack( transform.root, ADS, true, null, SetNetworkShoot);
			return;
		}
	}



	/// <summary>
	/// Punches only when both hands are empty and the throwable slot is not selected; a non-null
	/// RemoteStopShooting marks the punch as remote. The progress bar stops on any press that gets
	/// past the swimming and cooldown checks.
	/// </summary>
	public void PressAttack(	bool shootWithRightGun, bool ADS, System.Action RemoteStopShooting = null, ShootDirectionWrapper directionWrapper = null )
	{
		if (swimming.isSwimming) return;

		if (player.cantAttackFor > 0f)
		{
			return;
		}
		if (shootWithRightGun)
		{
			if (rightWeapon)
			{
				rightWeapon.Attack( transform.root, ADS, false, RemoteStopShooting, SetNetworkShoot, directionWrapper);
			}
		}
		else
		{
			if (leftWeapon)
			{
				leftWeapon.Attack( transform.root, ADS, false, RemoteStopShooting, SetNetworkShoot, directionWrapper);
			}
			
		}

		if (!rightWeapon && !leftWeapon && currentWeapon != Pickup.EquipSlots.ThrowableSlot)
		{
			Punch(RemoteStopShooting != null);
		}

		if (progress)
		{
			progress.StopAllProgress("");
		}
	}



	public void SwitchFireMode()
	{
		if (rightWeapon && rightWeapon.gun)
		{
			// The right gun's new mode is saved under the current slot and the left gun's under
			// the other dual slot: slot three maps to two, anything else to three.
			player.m_inventory.SetWeaponFireMode(currentWeapon, rightWeapon.gun.ChangeFireMode(true));
        }
		if (leftWeapon && leftWeapon.gun)
		{
			player.m_inventory.SetWeaponFireMode(currentWeapon == Pickup.EquipSlots.WeaponSlot03 ? Pickup.EquipSlots.WeaponSlot02 : Pickup.EquipSlots.WeaponSlot03, leftWeapon.gun.ChangeFireMode(true));
		}
		if (Player.localPlayer == player)
		{
			InventoryUI.RepaintInventory();
		}
	}

	void Punch( bool remote)
	{
		if (punchRight)
		{
			rightPunch.Attack( SetNetworkShoot, remote);
		}
		else
		{
			leftPunch.Attack( SetNetworkShoot, remote);
		}
		punchRight = !punchRight;
	}

	/// <summary>
	/// Latest shot data from weapon callbacks. Each call overwrites it, so only the last one before
	/// DidShoot is kept.
	/// </summary>
	ShootWrapper m_NetworkShootWrapper;

	void SetNetworkShoot(ShootWrapper wrap)
	{
		m_NetworkShootWrapper = wrap;
		if(m_NetworkShootWrapper.HasDirection)
		{
		}
	}

	/// <summary>
	/// Returns the parked shot data and clears it, so a second call without a new shot returns
	/// null.
	/// </summary>
	public ShootWrapper DidShoot()
	{
		var toRet =  m_NetworkShootWrapper;
		m_NetworkShootWrapper = null;
		return toRet;
	}

	/// <summary>
	/// Rebuilds a remote player from item ids. The slot byte is read as flags, and dual wielding is
	/// on only when both the slot two and slot three bits are set.
	/// </summary>
	public void NetworkChangeWeapons(	int weapon01, int weapon02, int weapon03, int throwable, byte slot, int[] attachments)
	{
		rightWeapon = null;
		leftWeapon = null;

		KillAllWeapons();

		Pickup.EquipSlots equip = (Pickup.EquipSlots)slot;
		bool dualWield = (equip & Pickup.EquipSlots.WeaponSlot02) != 0 && (equip & Pickup.EquipSlots.WeaponSlot03) != 0;

		bool throwObj = (equip & Pickup.EquipSlots.ThrowableSlot) != 0;

		int attach1 = -1;
		int attach2 = -1;

		int att1 = -1;
		int att2 = -1;

		// Attachments come in pairs per slot: indices 0-1 for slot one, 2-3 for slot two, 4-5 for
		// slot three. A short array is padded with -1, so {5,7} becomes {5,7,-1,-1,-1,-1}.
		if(attachments == null || attachments.Length < 6) {
			int[] padded = new int[]{-1,-1,-1,-1,-1,-1};
			if(attachments != null) {
				for(int i = 0; i < attachments.Length; i++) {
					padded[i] = attachments[i];
				}
			}
			attachments = padded;
		}

		attach1 = attachments[0];
		attach2 = attachments[1];

		// After the three blocks, att1 and att2 hold the pair of the slot not sent to the back. In
		// dual mode that is slot three, whose pair is written last.
		if (equip != Pickup.EquipSlots.WeaponSlot01)
		{
			SpawnWeaponOnBackNetworkRemote(Pickup.EquipSlots.WeaponSlot01, weapon01, attach1, attach2);
		}
		else
		{
			dualWield = false;
			att1 = attach1;
			att2 = attach2;
		}

		this.isDualWeilding = dualWield;
		
		attach1 = attachments[2];
		attach2 = attachments[3];
		if (equip != Pickup.EquipSlots.WeaponSlot02 && !dualWield)
		{
			SpawnWeaponOnBackNetworkRemote(Pickup.EquipSlots.WeaponSlot02, weapon02, attach1, attach2);
		}
		else
		{
			att1 = attach1;
			att2 = attach2;
		}

		attach1 = attachments[4];
		attach2 = attachments[5];
		if (equip != Pickup.EquipSlots.WeaponSlot03 && !dualWield)
		{
			SpawnWeaponOnBackNetworkRemote(Pickup.EquipSlots.WeaponSlot03, weapon03, attach1, attach2);
		}
		else
		{
			att1 = attach1;
			att2 = attach2;
		}


		// Exact comparisons: a combined flag value matches none of these and stays -1 unless the
		// dual branch below replaces it.
		int newWeaponFinal = -1;
		if (equip == Pickup.EquipSlots.WeaponSlot01)
		{
			newWeaponFinal = weapon01;
		}
		if (equip == Pickup.EquipSlots.WeaponSlot02)
		{
			newWeaponFinal = weapon02;
		}
		if (equip == Pickup.EquipSlots.WeaponSlot03)
		{
			newWeaponFinal = weapon03;
		}
		if (equip == Pickup.EquipSlots.ThrowableSlot)
		{
			newWeaponFinal = throwable;
		}

		// In dual mode the main hand is slot three, or slot two when the throwable bit is also
		// set. The off hand becomes the other of the two below.
		if (isDualWeilding)
		{
			if (throwObj)
			{
				newWeaponFinal = weapon02;
				equip = Pickup.EquipSlots.WeaponSlot02;
			}
			else
			{
				newWeaponFinal = weapon03;
				equip = Pickup.EquipSlots.WeaponSlot03;
			}
		}

		// Returns with only the back copies spawned when no item is selected.
		if (newWeaponFinal < 0)
		{
			return;
		}

		Pickup pickup = null;

		if(LootDatabase.Instance.HasDataEntry(newWeaponFinal))
		{
			pickup = LootDatabase.Instance.GetDataEntry(newWeaponFinal).pickup;
		}

		if (pickup)
		{

			// The preview is built as in the CurrentWeapon setter, but without the layer change or
			// SetActive.
			if (equip == Pickup.EquipSlots.ThrowableSlot)
			{
				if (pickup)
				{

					Pickup pickup2 = GameObject.Instantiate(pickup.gameObject).GetComponent<Pickup>();
					pickup2.transform.parent = player.m_rightHand.transform;
					pickup2.transform.rotation = Quaternion.LookRotation(player.m_rightHand.transform.right);
					pickup2.transform.position = player.m_rightHand.transform.GetChild(0).position;
					interactionHandler.RecenterObject(pickup2.gameObject);
					
					Rigidbody rb = pickup2.GetComponent<Rigidbody>();
					if (rb)
					{
						Destroy(rb);
					}

					m_throwingObjectPreview = pickup2.transform;
					Destroy(pickup2);
				}
			}
			else
			{
				pickup = SpawnWeaponNetworkRemote(pickup, equip, att1, att2, true);
				pickup.TABGWeapon.Setup(equip, dualWield, player);
				player.m_inventory.SetEquipmentPickup(equip, pickup.gameObject);
				player.m_interactionHandler.Equip(pickup);
			}
		}
		else
		{
			player.m_interactionHandler.Equip(null, dualWield);
		}

		if (dualWield)
		{

			Pickup.EquipSlots weapon02Slot = Pickup.EquipSlots.WeaponSlot03;
			if (equip == Pickup.EquipSlots.WeaponSlot03)
			{
				weapon02Slot = Pickup.EquipSlots.WeaponSlot02;
			}

			if (weapon02Slot == Pickup.EquipSlots.WeaponSlot03)
			{
				pickup = (LootDatabase.Instance).HasDataEntry(weapon03) ? (LootDatabase.Instance).GetDataEntry(weapon03).pickup : null;
			}
			else if (weapon02Slot == Pickup.EquipSlots.WeaponSlot02)
			{
				pickup = (LootDatabase.Instance).HasDataEntry(weapon02) ? (LootDatabase.Instance).GetDataEntry(weapon02).pickup : null;
			}

			if (pickup)
			{

				pickup = SpawnWeapon(pickup, weapon02Slot, true);
				InvertThis wepInverter = pickup.GetComponentInChildren<InvertThis>();
				if (wepInverter)
				{
					wepInverter.transform.localScale = new Vector3(-1, 1, 1);
				}
				pickup.TABGWeapon.Setup(weapon02Slot, dualWield, player);
				player.m_inventory.SetEquipmentPickup(weapon02Slot, pickup.gameObject);
				player.m_interactionHandler.Equip2(pickup);
			}
		}
	}

	List<int> GetAttachmentsForNetworkSend(int[] attach, Pickup.AttatchSlot[] slots)
	{

		List<int> retAttach = new List<int>(2);
		if(attach.Length == 0) {
			retAttach.Add(-1);
			retAttach.Add(-1);
		}
		else if(attach.Length == 1) {
			if(slots[0] == Pickup.AttatchSlot.Barrel) {
				retAttach.Add(attach[0]);
				retAttach.Add(-1);
			} else {
				retAttach.Add(-1);
				retAttach.Add(attach[0]);
			}
		}	else if(slots[0] == Pickup.AttatchSlot.Barrel) {
				retAttach.Add(attach[0]);
				retAttach.Add(attach[1]);
		}	else {
				retAttach.Add(attach[1]);
				retAttach.Add(attach[0]);
		}

		return retAttach;
	}


	public void AddOnChangedWeaponAction(System.Action<Pickup.EquipSlots> a)
	{
		m_OnChangedWeaponAction += a;
	}


	public void SpawnWeaponOnBackNetworkRemote(Pickup.EquipSlots slot, int id, int attach1, int attach2)
	{
		// A negative id, an id unknown to the loot database or a missing prefab spawns nothing.
		if(id < 0) {
			return;
		}

		if(!LootDatabase.Instance.HasDataEntry(id)) {
			return;
		}

		Pickup pickup = LootDatabase.Instance.GetDataEntry(id).pickup;
		if (!pickup)
		{
			return;
		}
		Pickup pickup2 = SpawnWeaponNetworkRemote(pickup, slot, attach1, attach2);
		player.m_inventory.SetEquipmentPickup(slot, pickup2.gameObject);
		pickup2.Strip(player);
		pickup2.gameObject.AddComponent<HolsterWobble>();
	}

	Pickup SpawnWeaponNetworkRemote(Pickup p, Pickup.EquipSlots slot, int attach1, int attach2, bool active = false)
	{
		if (!p)
		{
			return null;
		}

		Pickup pickup = GameObject.Instantiate(p.gameObject, Vector3.zero, Quaternion.identity).GetComponent<Pickup>();
		pickup.shouldNotBeCulled = true;

		// Every remote copy, held or holstered, is put on layer 31 while seated. Otherwise it goes
		// on 27, or on 0 when bulletProofOnBack is set.
		if (sitting.isSeated)
		{
			pickup.gameObject.SetLayerRecursively(31);
		}
		else
		{
			if(!pickup.bulletProofOnBack) {
				pickup.gameObject.SetLayerRecursively(27);
			} else {
				pickup.gameObject.SetLayerRecursively(0);
			
			}
		}

		pickup.GetComponent<Rigidbody>().isKinematic = false;

		WeaponAttatchment _attatch;

		// Each attachment index of zero or more is instantiated from the inventory's index lookup
		// and attached inactive.
		if(attach1 >= 0) {
			_attatch = GameObject.Instantiate(player.m_inventory.GetPickupFromIndex(attach1).gameObject).GetComponent<WeaponAttatchment>();
			pickup.TABGWeapon.Attatch(_attatch, false);
		}

		if(attach2 >= 0) {
			_attatch = GameObject.Instantiate(player.m_inventory.GetPickupFromIndex(attach2).gameObject).GetComponent<WeaponAttatchment>();
			pickup.TABGWeapon.Attatch(_attatch, false);
		}
		
		if (!active)
		{
			switch (slot)
			{
				case Pickup.EquipSlots.WeaponSlot01:
					pickup.TABGWeapon.Holster(player, TABGWeapon.GunHolsterPoint.Slot01);
					break;
				case Pickup.EquipSlots.WeaponSlot02:
					pickup.TABGWeapon.Holster(player, TABGWeapon.GunHolsterPoint.Slot02);
					break;
				case Pickup.EquipSlots.WeaponSlot03:
					pickup.TABGWeapon.Holster(player, TABGWeapon.GunHolsterPoint.Slot03);
					break;
			}
		}
		return pickup;
	}

	void OnDestroy()
	{
		// Only the in-hand weapon objects are destroyed here.
		if(leftWeapon != null)
			Destroy(leftWeapon.gameObject);
		if(rightWeapon != null)
			Destroy(rightWeapon.gameObject);
	}

	internal void SetWeaponFireModes()
	{
		// Advances each held gun's fire mode once. Unlike SwitchFireMode, it does not save the
		// result to the inventory.
		if (rightWeapon && rightWeapon.gun)
		{
			rightWeapon.gun.ChangeFireMode(true);
		}
		if (leftWeapon && leftWeapon.gun)
		{
			leftWeapon.gun.ChangeFireMode(true);
		}
	}
}
