/*
 * Tracks a player's health and a two-stage death: the first Kill call on a standing player downs
 * them, and a later forced Kill while down runs Die. TakeDamage scales incoming damage, drives
 * local feedback and listeners, and calls Kill at zero health offline. Update also kills a downed
 * player at zero health offline, and ticks per-second regeneration or self-damage for the local
 * player. Heal writes health locally offline, or requests it through the network player in a
 * network match. Each accepted Kill grants one second of immunity, and a per-frame flag ignores
 * repeat Kill calls in the same frame.
 */
using System.Collections;
using Landfall.Network;
using UnityEngine;
using UnityEngine.Events;

public class PlayerDeath : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every player; it scales each damage vector in TakeDamage before
	/// the stat division.
	/// </summary>
	public static float globalDmgMultiplier = 0.65f;

	/// <summary>
	/// Drained by one unit per second in Update while terminalState is set; it can end slightly
	/// below zero.
	/// </summary>
	public float muscleFunction = 1f;

	/// <summary>
	/// AssignNewHealth clamps this to 100, but GetDowned can set it to 300 and TakeDamage has no
	/// upper cap of its own.
	/// </summary>
	public float health = 100f;

	public bool dead;

	private bool isFrozen;

	public bool terminalState;

	private DamageEffects damageEffects;

	private RagdollHandler ragdoll;

	private Transform hip;

	private HasControl hasControll;

	private Holding holding;

	public bool isDown;

	public bool isBeingHelpedUp;

	public float secondsOfDownLeft;

	private float downDmgCounter;

	private WobbleShake shake;

	public Player player;

	private SendImpulse m_downedEffect;

	public UnityEvent debugDeathEvent;

	private Player2dSFX SFX;

	private Landfall.Network.NetworkPlayer m_netPlayer;

	private Eyes eyes;

	public TimeHandler.TimeTransition downTimeCurve;

	private Standing standing;

	/// <summary>
	/// Static and rewritten by every instance in InitReferences, so all players read the same
	/// value.
	/// </summary>
	private static bool m_IsNetworkMatch;

	private Sitting sitting;

	public ParticleSystem healingPart;

	public ParticleSystem bodyHealingPart;

	public ParticleSystem bodyHealingPartFull;

	private float regCounter;

	/// <summary>
	/// Listeners get the scaled damage, a force wrapper, the owner id (255 when none) and
	/// dontReturnToSender.
	/// </summary>
	private System.Action<Vector3, ForceWrapper, byte, bool> m_OnDamageEvent;

	private bool m_Immune;

	public System.Action<Vector3, Vector3, bool, Rigidbody> TakeDamageAction;

	public System.Action<Vector3, Vector3, bool, Rigidbody> IsNetownerTakeDamageAction;

	/// <summary>
	/// Set by Kill and cleared at end of frame by DontDieWhenDeadBecauseHealthShit.
	/// </summary>
	private bool m_iDiedThisFrame;

	/// <summary>
	/// Example: health 60, healthAdd 0.5, healthMultiplier 1 gives 40 × 1.5 × 1 = 60.
	/// </summary>
	internal float MissingHP()
	{
		return (100f - health) * (1f + player.stats.healthAdd) * player.stats.healthMultiplier;
	}

	private void Awake()
	{
		InitReferences();
	}

	private void InitReferences()
	{
		m_IsNetworkMatch = PhotonServerConnector.IsNetworkMatch;
		Player2dSFX componentInChildren = GetComponentInChildren<Player2dSFX>();
		if ((bool)componentInChildren)
		{
			// Each hit reported by this player's SFX comes back into DoDamage for life steal.
			componentInChildren.hitmarkAction += DoDamage;
		}
		sitting = GetComponent<Sitting>();
		damageEffects = GetComponent<DamageEffects>();
		ragdoll = GetComponent<RagdollHandler>();
		standing = GetComponent<Standing>();
		// Requires a Hip component somewhere under this object.
		hip = GetComponentInChildren<Hip>().transform;
		hasControll = GetComponent<HasControl>();
		holding = GetComponent<Holding>();
		shake = base.transform.root.GetComponentInChildren<WobbleShake>();
		player = GetComponent<Player>();
		SFX = GetComponentInChildren<Player2dSFX>();
		eyes = GetComponentInChildren<Eyes>(includeInactive: true);
	}

	private void Start()
	{
		m_netPlayer = GetComponent<Landfall.Network.NetworkPlayer>();
		if ((bool)InventoryUI.instance)
		{
			Downedtexttag componentInChildren = InventoryUI.instance.GetComponentInChildren<Downedtexttag>();
			if ((bool)componentInChildren)
			{
				// Stays null without the inventory UI's Downedtexttag; every use checks it first.
				m_downedEffect = componentInChildren.GetComponent<SendImpulse>();
			}
		}
	}

	private void DoDamage(Vector3 hitPos, float dmg, float multiplier, Damagable damagable, float healing)
	{
		// Life steal example: lifeStealAdd 0.2 on a 50 damage hit passes 10 to Heal, which then
		// divides it by the health stat.
		if (player.stats.lifeStealAdd > 0f)
		{
			Heal(dmg * player.stats.lifeStealAdd);
		}
	}

	public void ShowHealing(float healing)
	{
		// At full health only the full-body particle emits. The cast happens before doubling, so
		// healing 2.7 emits 4 screen particles, and amounts under 1 emit none.
		if (health >= 100f)
		{
			if ((bool)bodyHealingPartFull)
			{
				bodyHealingPartFull.Emit((int)healing);
			}
			return;
		}
		if ((bool)healingPart && (bool)hasControll && hasControll.hasControl)
		{
			healingPart.Emit((int)healing * 2);
		}
		if ((bool)bodyHealingPart)
		{
			bodyHealingPart.Emit((int)healing);
		}
	}

	public void Heal(float healing)
	{
		if (health >= 100f)
		{
			return;
		}
		// Stronger health stats make each healing point worth less.
		healing /= player.stats.Health();
		// In a network match health only changes through the network player's request, not
		// locally.
		if (!m_IsNetworkMatch)
		{
			AssignNewHealth(health + healing, damage: false);
		}
		else
		{
			SyncNetworkHealth(health + healing);
		}
	}

	private void Update()
	{
		if (isDown && !dead)
		{
			downDmgCounter += Time.deltaTime;
			// Offline, a downed player at or below zero health is finished with a forced Kill.
			if (health <= 0f && !m_IsNetworkMatch)
			{
				Kill(networkForce: true);
				if ((bool)m_netPlayer)
				{
					m_netPlayer.DieLocal();
				}
			}
		}
		// Regeneration runs only for the local player who is not down, ticking once per second.
		if ((bool)player && player == Player.localPlayer && !isDown && player.stats.regenerationAdd != 0f)
		{
			regCounter += Time.deltaTime;
			if (regCounter > 1f)
			{
				regCounter = 0f;
				if (player.stats.regenerationAdd > 0f)
				{
					Heal(player.stats.regenerationAdd);
				}
				else
				{
					// A negative stat becomes non-lethal self-damage with no feedback. Example: -2
					// gives 2 × 0.65 = 1.3 per second with neutral stats, and health stops at 0.9.
					TakeDamage(player.yRot.transform.forward * player.stats.regenerationAdd, player.yRot.transform.position + player.yRot.transform.forward, downDamage: false, null, shouldDamageTimer: false, dealSelfDamage: true, null, null, giveDMGFeedback: false, lethal: false, dontReturnToSender: true);
				}
			}
		}
		if (terminalState && muscleFunction > 0f)
		{
			muscleFunction -= Time.deltaTime * 1f;
		}
	}

	public void AddOnDamageEvent(System.Action<Vector3, ForceWrapper, byte, bool> a)
	{
		m_OnDamageEvent += a;
	}

	public void MakeImmuneFor(float time)
	{
		StartCoroutine(ImmuneCounterCoroutine(time));
	}

	private IEnumerator ImmuneCounterCoroutine(float time)
	{
		m_Immune = true;
		yield return new WaitForSeconds(time);
		m_Immune = false;
	}

	public void TakeDamage(Vector3 damage, Vector3 hitPoint, bool downDamage = false, Rigidbody hitRig = null, bool shouldDamageTimer = false, bool dealSelfDamage = false, ForceWrapper wrapper = null, InternalNetworkOwner netOwner = null, bool giveDMGFeedback = true, bool lethal = true, bool dontReturnToSender = false)
	{
		if (dead)
		{
			return;
		}
		// A controlled player in a network match ignores ordinary hits; only down damage and
		// self-damage get through, and immunity blocks everything.
		if ((hasControll.hasControl && m_IsNetworkMatch && !downDamage && !dealSelfDamage) || m_Immune)
		{
			return;
		}
		if (m_IsNetworkMatch)
		{
			if (ClientGameHandler.CurrentGameState != GameState.Started)
			{
				return;
			}
			if (PhotonServerHandler.instance.CurrentGameMode == GameMode.Deception && !PhotonServerHandler.instance.LocalPlayer.IsImpostor)
			{
				return;
			}
		}
		damage *= globalDmgMultiplier;
		// Example: 100 raw with healthMultiplier 1 and healthAdd 0.25 becomes 65, then 52. Scaled
		// damage above 60 forces a 0.2 second ragdoll fall.
		damage /= player.stats.healthMultiplier + player.stats.healthAdd;
		if (damage.magnitude > 60f)
		{
			ragdoll.Fall(0.2f);
		}
		// Screen shake, damage effects and sounds play only for the controlled player. Down damage
		// instead pulses the downed effect and shows effects at ten times the damage, without
		// particles.
		if (hasControll.hasControl)
		{
			if (isDown && dealSelfDamage)
			{
				Debug.LogError("Local player should have killed himself now accidently when downed! Did it work?");
				return;
			}
			if ((bool)shake && giveDMGFeedback)
			{
				shake.AddShakeWorld(damage * 0.2f, 0.7f, Vector3.zero);
			}
			if (downDamage && (bool)hasControll && hasControll.hasControl)
			{
				if ((bool)m_downedEffect)
				{
					m_downedEffect.Pulse();
				}
				if (hasControll.hasControl & giveDMGFeedback)
				{
					damageEffects.TakeDamage(damage * 10f, noPart: true);
				}
			}
			else
			{
				if (hasControll.hasControl && giveDMGFeedback)
				{
					damageEffects.TakeDamage(damage);
				}
				if ((bool)SFX && giveDMGFeedback)
				{
					SFX.TakeDamage();
				}
			}
		}
		eyes.Blink();
		if (giveDMGFeedback)
		{
			TakeDamageAction?.Invoke(damage, hitPoint, downDamage, hitRig);
		}
		// Fires only when the damage came from a network owner that belongs to this client.
		if (giveDMGFeedback && netOwner != null && netOwner.IsMine())
		{
			IsNetownerTakeDamageAction?.Invoke(damage, hitPoint, downDamage, hitRig);
		}
		if (giveDMGFeedback)
		{
			base.gameObject.GetComponent<MovementHandler>()?.TakeMovementDamage(damage.magnitude);
		}
		if (shouldDamageTimer)
		{
			health -= damage.magnitude;
		}
		else
		{
			health -= damage.magnitude;
		}
		// Non-lethal hits leave at least 0.9 health, so they never reach the death check below.
		if (!lethal)
		{
			health = Mathf.Clamp(health, 0.9f, 100000f);
		}
		if (health <= 0f)
		{
			if ((bool)SFX && giveDMGFeedback)
			{
				SFX.PlayHeartBeat();
			}
			// In a network match reaching zero here only plays the heartbeat.
			if (!PhotonServerConnector.IsNetworkMatch)
			{
				Kill();
			}
		}
		if (m_OnDamageEvent != null)
		{
			// Without a wrapper, listeners get one with zero direction and both byte fields at
			// 255.
			Vector3 hitDir = Vector3.zero;
			if (wrapper == null)
			{
				wrapper = new ForceWrapper(hitDir, byte.MaxValue, byte.MaxValue);
			}
			byte netID = (byte)((netOwner != null) ? netOwner.OwnerID : 255);
			m_OnDamageEvent(damage, wrapper, netID, dontReturnToSender);
		}
	}

	public System.Action DieAction { get; internal set; }

	public System.Action<Player> DieActionWithPlayer { get; internal set; }

	private IEnumerator DontDieWhenDeadBecauseHealthShit()
	{
		yield return new WaitForEndOfFrame();
		m_iDiedThisFrame = false;
	}

	public void SetAliveState(bool setDead, bool setDown, float setHealth)
	{
		// When the dead flag flips, the current weapon is reassigned to itself, and any armour and
		// head gear that Die removed is reattached.
		if (dead != setDead)
		{
			player.m_weaponHandler.CurrentWeapon = player.m_weaponHandler.CurrentWeapon;
			Pickup equipmentInSlot = player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.ArmorSlot);
			if ((bool)equipmentInSlot)
			{
				player.m_characterGearHandler.AttachGear(equipmentInSlot.GetComponent<GearPickup>().gear);
			}
			Pickup equipmentInSlot2 = player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.HeadSlot);
			if ((bool)equipmentInSlot2)
			{
				player.m_characterGearHandler.AttachGear(equipmentInSlot2.GetComponent<GearPickup>().gear);
			}
		}
		health = setHealth;
		dead = setDead;
		isDown = setDown;
		ragdoll.notRagdollMultiplier = 1f;
		ragdoll.timeToFall = -1f;
	}

	private void Die(bool force = false)
	{
		// Does nothing unless forced and not already dead, so an unforced Kill on a downed player
		// only grants immunity.
		if (dead || !force)
		{
			return;
		}
		DieAction?.Invoke();
		DieActionWithPlayer?.Invoke(player);
		GameObject equipmentPickup = player.m_inventory.GetEquipmentPickup(Pickup.EquipSlots.WeaponSlot01);
		if ((bool)equipmentPickup)
		{
			UnityEngine.Object.Destroy(equipmentPickup);
		}
		equipmentPickup = player.m_inventory.GetEquipmentPickup(Pickup.EquipSlots.WeaponSlot02);
		if ((bool)equipmentPickup)
		{
			UnityEngine.Object.Destroy(equipmentPickup);
		}
		equipmentPickup = player.m_inventory.GetEquipmentPickup(Pickup.EquipSlots.WeaponSlot03);
		if ((bool)equipmentPickup)
		{
			UnityEngine.Object.Destroy(equipmentPickup);
		}
		health = 0f;
		player.m_characterGearHandler.RemoveGear(Gear.GearType.ARMOR);
		player.m_characterGearHandler.RemoveGear(Gear.GearType.HELMET);
		// The death feedback and the two-second lockout screen are shown only for the local
		// player.
		if (player == Player.localPlayer)
		{
			damageEffects.TakeDamage(Vector3.up * 50f, noPart: true);
			if ((bool)SFX)
			{
				SFX.TakeDamage();
				SFX.Die();
			}
			InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.Death, 2f);
		}
		dead = true;
		ragdoll.notRagdollMultiplier = 0f;
		base.gameObject.FetchComponent<RemoveAfterSeconds>().seconds = 10f;
		sitting.GetOut();
	}

	public void Kill(bool networkForce = false)
	{
		if (m_iDiedThisFrame)
		{
			return;
		}
		// The flag is set before the dead check, so even a call on a dead player blocks further
		// Kill calls this frame.
		m_iDiedThisFrame = true;
		StartCoroutine(DontDieWhenDeadBecauseHealthShit());
		if ((bool)player && (bool)player.m_holding)
		{
			player.m_holding.isGMode = false;
		}
		if (dead)
		{
			return;
		}
		debugDeathEvent.Invoke();
		// The first accepted Kill only downs the player; dying needs a second one while down.
		if (!isDown)
		{
			GetDowned();
		}
		else if (isDown)
		{
			Die(networkForce);
		}
		MakeImmuneFor(1f);
	}

	public void GetDowned()
	{
		if (player == Player.localPlayer)
		{
			InventoryUI.SetState(open: false);
			// A downed local player drops the item in the first weapon slot, after its attachments
			// are stripped, and switches to that slot. This happens when a living teammate exists
			// or the match is offline.
			if ((bool)m_netPlayer && m_netPlayer.GetVeryAliveTeamMateCount() > 0 || !PhotonServerConnector.IsNetworkMatch)
			{
				Pickup equipmentInSlot = player.m_inventory.GetEquipmentInSlot(Pickup.EquipSlots.WeaponSlot01);
				if ((bool)equipmentInSlot)
				{
					player.m_inventory.RemoveAllAttatchmentsFromSlot(Pickup.EquipSlots.WeaponSlot01);
					player.m_interactionHandler.Drop(equipmentInSlot.m_itemIndex, 1, remove: true, Pickup.EquipSlots.WeaponSlot01);
				}
				player.m_weaponHandler.CurrentWeapon = Pickup.EquipSlots.WeaponSlot01;
			}
		}
		isDown = true;
		ragdoll.Fall(2f);
		if (PhotonServerConnector.IsNetworkMatch && (bool)m_netPlayer && m_netPlayer.GetVeryAliveTeamMateCount() > 0 && PhotonServerConnector.IsNetworkMatch)
		{
			// With living teammates in a network match, health jumps to 300, so 300 scaled damage
			// is needed to reach zero again.
			health = 300f;
		}
	}

	public void Ressurect()
	{
		// Revives the player with 15 health, standing and fully muscled; ragdoll timing and
		// equipment are left unchanged.
		health = 15f;
		isDown = false;
		dead = false;
		ragdoll.notRagdollMultiplier = 1f;
		isBeingHelpedUp = false;
	}

	public void DamagePlayer(float dmg, Vector3 dir)
	{
		// Feedback-only path: this builds a vector of length dmg along dir but never changes
		// health or applies any multiplier, and a zero dir gives a zero vector.
		Vector3 damage = dir.normalized * dmg;
		if (hasControll.hasControl || hasControll.hasVisualControl)
		{
			damageEffects.TakeDamage(damage);
			if ((bool)SFX)
			{
				SFX.TakeDamage();
			}
			if (isDown && (bool)m_downedEffect)
			{
				m_downedEffect.Pulse();
			}
		}
		if (damage.magnitude > 80f)
		{
			ragdoll.Fall(0.5f);
		}
		eyes.Blink();
		TakeDamageAction?.Invoke(damage, Vector3.zero, arg3: false, null);
		base.gameObject.GetComponent<MovementHandler>()?.TakeMovementDamage(damage.magnitude);
	}

	public void AssignNewHealth(float newHealth, bool damage)
	{
		// Example: health 95 and newHealth 105 shows 10 healing and stores 100.
		if (newHealth > health && !damage)
		{
			ShowHealing(newHealth - health);
		}
		health = newHealth;
		health = Mathf.Clamp(health, -1f, 100f);
	}

	public void SyncNetworkHealth(float newHealth)
	{
		m_netPlayer?.RequestNewHealthState(newHealth);
	}

	/// <summary>
	/// After the delay this applies the damage as down damage, with no hit point.
	/// </summary>
	private IEnumerator DelayDamage(Vector3 damage, float delay)
	{
		yield return new WaitForSeconds(delay);
		TakeDamage(damage, Vector3.zero, downDamage: true, null, shouldDamageTimer: true);
	}
}
