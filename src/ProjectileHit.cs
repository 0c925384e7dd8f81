/*
 * Resolves what a projectile does when a ray or sphere cast reports a hit. It first filters out
 * the shooter and ignored roots and lets the struck surface and any child hit effects stop
 * processing. It then applies knockback, damage or healing, status effects, spawned objects and
 * sounds. Start caches sibling components and the launch position, which sets distance-based
 * damage falloff. m_HasControl decides whether this instance applies damage and effects; Start
 * sets it offline or for self-damage-only projectiles, and SetOwnership sets it otherwise. The
 * done flag limits a non-piercing projectile to its first accepted hit.
 */
using System;
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ProjectileHit : MonoBehaviour
{
	internal float Damage()
	{
		return this.damage;
	}

	private void Start()
	{
		// Offline, or for projectiles that only damage their own side, this instance always
		// applies damage; otherwise control stays false until SetOwnership sets it.
		if (this.damageSelfOnly || !PhotonServerConnector.IsNetworkMatch)
		{
			this.m_HasControl = true;
		}
		// Child hit effects run in array order inside Hit, and any one of them can stop the hit.
		this.hitEffects = base.GetComponentsInChildren<ProjectileHitEffect>();
		this.effect = base.GetComponent<PlayerEffect>();
		this.PHSticky = base.GetComponent<ProjectileHitSticky>();
		this.hitSfx = base.GetComponent<BulletHitSfx>();
		MoveTransform component = base.GetComponent<MoveTransform>();
		// The position at Start is the origin for distance falloff, so falloff is measured from
		// where the projectile spawned.
		this.startPos = base.transform.position;
	}

	private void Update()
	{
	}

	public void SetOwnership(bool hasControl)
	{
		this.m_HasControl = hasControl;
	}

	public void Hit(RaycastHit hit)
	{
		// While a boss fight is active, projectiles register no hits here at all.
		if (BossFightHandler.IN_BOSS_FIGHT)
		{
			return;
		}
		if (this.done)
		{
			return;
		}
		// Hits on the root stored in gunThatShotMe are discarded.
		if (this.gunThatShotMe != null && hit.transform.root == this.gunThatShotMe)
		{
			return;
		}
		if (this.ignored.Contains(hit.transform.root))
		{
			return;
		}
		// A surface that answers MustReturn stops all damage, effects and destruction for this
		// hit.
		ProjectileHitSurface component = hit.transform.GetComponent<ProjectileHitSurface>();
		if (component && component.HitSurface(hit, base.gameObject) == HitEffect.MustReturn)
		{
			return;
		}
		// The first hit effect that answers MustReturn ends processing, so later effects and all
		// damage are skipped.
		for (int i = 0; i < this.hitEffects.Length; i++)
		{
			if (this.hitEffects[i].Hit(hit, base.gameObject) == HitEffect.MustReturn)
			{
				return;
			}
		}
		component = hit.transform.GetComponent<ProjectileHitSurface>();
		if (component && component.HitSurface(hit, base.gameObject) == HitEffect.MustReturn)
		{
			return;
		}
		if (this.unparent)
		{
			this.unparent.transform.SetParent(null, true);
		}
		// With goThroughAll, done stays false and the same projectile can process further hits.
		if (!this.goThroughAll)
		{
			this.done = true;
		}
		// The falloff curve is sampled at world distance from startPos; if it reads 0.5 at 40
		// units, a hit 40 units away deals half damage.
		float num = this.CalculateRangeDamageMultiplier(hit.point);
		AnimationHandler componentInParent = hit.transform.root.GetComponent<AnimationHandler>();
		if (componentInParent)
		{
			Action<GameObject> hitPlayerAction = this.HitPlayerAction;
			if (hitPlayerAction != null)
			{
				hitPlayerAction(componentInParent.gameObject);
			}
		}
		// Pickups always use the non-player spawn set, even when held by a character.
		if (hit.collider.GetComponentInParent<Pickup>())
		{
			this.SpawnObjects(hit, false);
		}
		else
		{
			this.SpawnObjects(hit, componentInParent);
		}
		HasControl hasControl = null;
		if (componentInParent)
		{
			hasControl = componentInParent.GetComponent<HasControl>();
		}
		bool flag = false;
		if (this.m_HasControl)
		{
			flag = true;
		}
		// With damageSelfOnly, a character hit that this client neither controls nor marks as a
		// dummy is not damaged from here.
		if (componentInParent && this.damageSelfOnly && !hasControl.hasControl && !hasControl.isDummy)
		{
			flag = false;
		}
		if (flag)
		{
			Rigidbody rigidbody = hit.rigidbody;
			float num2 = 1f;
			float num3 = 1f;
			global::Landfall.Network.ForceWrapper forceWrapper = null;
			if (componentInParent && hit.collider.GetComponentInParent<Pickup>() == null)
			{
				if (rigidbody && this.force != 0f)
				{
					// Knockback scales with mass and drag: force 100, mass 10 and drag 2 give 100
					// × 0.5 × 0.4 = 20. Mass of 20 or more gives full scale, and drag below 1
					// keeps the 0.2 floor.
					num3 = Mathf.Clamp(rigidbody.mass / 20f, 0f, 1f);
					num2 = Mathf.Clamp(0.2f * rigidbody.drag, 0.2f, 1f);
					Vector3 vector = base.transform.forward * this.force * num3 * num2;
					// A Weapon rigidbody gets half the push, capped at 100 here and at 25 in the
					// non-character branch.
					if (hit.rigidbody.GetComponent<Weapon>())
					{
						vector *= 0.5f;
						vector = Vector3.ClampMagnitude(vector, 100f);
					}
					ForceMode forceMode = ForceMode.Impulse;
					Player component2 = componentInParent.GetComponent<Player>();
					if (component2)
					{
						vector *= component2.stats.selfKnockbackMultiplier;
					}
					rigidbody.AddForce(vector, forceMode);
					// Stagger time is impulse magnitude / 500, clamped to 0–4 s; an impulse of
					// 1000 gives 2 s. It only ever raises forceCapTime.
					float num4 = vector.magnitude / 500f;
					num4 = Mathf.Clamp(num4, 0f, 4f);
					Standing component3 = rigidbody.transform.root.GetComponent<Standing>();
					if (component3 && component3.forceCapTime < num4)
					{
						component3.forceCapTime = num4;
					}
					// In a network match the impulse is packed with the body's index and force
					// mode and passed to TakeDamage. Without a RigidBodyIndex the wrapper stays
					// null.
					if (global::Landfall.Network.PhotonServerConnector.IsNetworkMatch)
					{
						RigidBodyIndex component4 = rigidbody.GetComponent<RigidBodyIndex>();
						if (component4)
						{
							byte index = component4.Index;
							forceWrapper = new global::Landfall.Network.ForceWrapper(vector, index, (byte)forceMode);
						}
					}
				}
			}
			else if (!componentInParent && rigidbody)
			{
				num3 = Mathf.Clamp(rigidbody.mass / 20f, 0f, 1f);
				num2 = Mathf.Clamp(0.2f * rigidbody.drag, 0.2f, 1f);
				Vector3 vector2 = base.transform.forward * this.force * num3 * num2;
				if (hit.rigidbody.GetComponent<Weapon>())
				{
					vector2 *= 0.5f;
					vector2 = Vector3.ClampMagnitude(vector2, 25f);
				}
				ForceMode forceMode2 = ForceMode.Impulse;
				rigidbody.AddForce(vector2, forceMode2);
			}
			NetworkOwner componentInParent2 = base.GetComponentInParent<NetworkOwner>();
			// The collider's own Damagable is tried first; the else branch falls back to the
			// Damagable on hit.transform.
			Damagable damagable = hit.collider.transform.GetComponent<Damagable>();
			if (damagable && hit.collider.GetComponentInParent<Pickup>() == null)
			{
				// A positive healingMultiplier turns the hit into healing of the root's
				// PlayerDeath. Range falloff is not applied to healing.
				if (this.healingMultiplier > 0f)
				{
					PlayerDeath component5 = damagable.transform.root.GetComponent<PlayerDeath>();
					if (component5)
					{
						component5.Heal(this.damage * this.healingMultiplier);
					}
				}
				else
				{
					// The damage vector is damage × falloff along the flight direction.
					// ignoreBodypartModifier divides it by the part's multiplier: 25 damage on a
					// part with multiplier 2 passes 12.5.
					damagable.TakeDamage(this.damage * num * base.transform.forward * (this.ignoreBodypartModifier ? (1f / damagable.multiplier) : 1f), hit.point, true, forceWrapper, componentInParent2, this.damageSelfOnly);
				}
			}
			else if (hit.collider.GetComponentInParent<Pickup>() == null)
			{
				damagable = hit.transform.GetComponent<Damagable>();
				if (damagable)
				{
					// Inside a weapon, damage lands only when the Damagable sits on the weapon's
					// own transform.
					TABGWeapon componentInParent3 = hit.transform.GetComponentInParent<TABGWeapon>();
					if (!componentInParent3 || (componentInParent3.transform == damagable.transform && hit.collider.GetComponentInParent<Pickup>() == null))
					{
						if (this.healingMultiplier > 0f)
						{
							PlayerDeath component6 = damagable.transform.root.GetComponent<PlayerDeath>();
							if (component6)
							{
								component6.Heal(this.damage * this.healingMultiplier);
							}
						}
						else
						{
							damagable.TakeDamage(this.damage * num * base.transform.forward * (this.ignoreBodypartModifier ? (1f / damagable.multiplier) : 1f), hit.point, true, forceWrapper, componentInParent2, this.damageSelfOnly);
						}
					}
				}
			}
			// The local player's hit sound plays only for character hits whose animationState is
			// not -2, using the same scaled damage figure.
			if (damagable && componentInParent && componentInParent.animationState != -2)
			{
				Player.localPlayer.m_player2dSFX.PlayHit(hit.point, this.damage * num * (this.ignoreBodypartModifier ? (1f / damagable.multiplier) : 1f), damagable.multiplier, damagable, this.healingMultiplier);
			}
		}
		// Status effects follow m_HasControl alone, so the damageSelfOnly override above does not
		// block them.
		if (this.effect && this.m_HasControl)
		{
			this.AddEffects(hit.transform.root, this.effectMultiplier);
		}
		if (this.hitSfx && hit.collider)
		{
			// The surface sound is chosen from the collider's tag.
			this.hitSfx.PlaySound(TagToGroundID.GetGroundID(hit.collider.tag), hit.point);
		}
		this.DoHitEffects(hit);
		Action<RaycastHit> action = this.hitAction;
		if (action != null)
		{
			action(hit);
		}
		// The projectile is moved to the hit point before listeners and the sticky component
		// react. Destroy is deferred to frame end, so hitEvent still fires.
		base.transform.position = hit.point;
		if (this.destroyOnHit)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.hitEvent.Invoke();
	}

	private void DoHitEffects(RaycastHit hit)
	{
		if (this.PHSticky)
		{
			this.PHSticky.Stick(hit);
		}
	}

	/// <summary>
	/// A networked player receives the effect through its NetworkPlayer; any other target has it
	/// applied directly.
	/// </summary>
	private void AddEffects(Transform target, float multiplier)
	{
		NetworkPlayer component = target.GetComponent<NetworkPlayer>();
		if (component)
		{
			component.DoEffect(this.effect, multiplier);
			return;
		}
		this.effect.DoEffect(target, multiplier);
	}

	/// <summary>
	/// Every spawn entry is checked against the hit. Its rotation faces the flight direction, the
	/// surface normal or world up, and Identity uses world forward, which yields no rotation.
	/// </summary>
	private void SpawnObjects(RaycastHit hit, bool playerHit)
	{
		foreach (ProjectileHitSpawn projectileHitSpawn in this.objectsToSpawnOnHit)
		{
			Vector3 point = hit.point;
			Vector3 up = Vector3.zero;
			if (projectileHitSpawn.spawnRotation == ProjectileHitSpawn.SpawnRotation.forward)
			{
				up = base.transform.forward;
			}
			else if (projectileHitSpawn.spawnRotation == ProjectileHitSpawn.SpawnRotation.normal)
			{
				up = hit.normal;
			}
			else if (projectileHitSpawn.spawnRotation == ProjectileHitSpawn.SpawnRotation.up)
			{
				up = Vector3.up;
			}
			else if (projectileHitSpawn.spawnRotation == ProjectileHitSpawn.SpawnRotation.Identity)
			{
				up = Vector3.forward;
			}
			// Entries marked any always spawn. Others spawn only when their onPlayerHit matches
			// and they are not water-only.
			if (projectileHitSpawn.any || (playerHit == projectileHitSpawn.onPlayerHit && !projectileHitSpawn.onWaterHit))
			{
				if (projectileHitSpawn.effectObject)
				{
					GameObject spawnedObject = global::UnityEngine.Object.Instantiate<GameObject>(projectileHitSpawn.effectObject, point, Quaternion.LookRotation(up));
					ObjectStacking componentInChildren = spawnedObject.GetComponent<ObjectStacking>();
					if (componentInChildren)
					{
						// Stacking scales from this projectile's damage.
						componentInChildren.DoStackScaling(projectileHitSpawn.stacking, this.damage);
					}
					NetworkOwner componentInParent = base.GetComponentInParent<NetworkOwner>();
					if (componentInParent)
					{
						// Spawned objects inherit the projectile's network owner.
						spawnedObject.FetchComponent<NetworkOwner>().Init(componentInParent);
					}
				}
				else
				{
					// Entries without a prefab play a pooled particle by ID instead.
					ParticlePlayer.PlayEffect(projectileHitSpawn.effectID, point, up, base.GetComponentInParent<NetworkOwner>());
				}
			}
		}
	}

	private float CalculateRangeDamageMultiplier(Vector3 hitPoint)
	{
		return this.damageDropOffCurve.Evaluate(Vector3.Distance(this.startPos, hitPoint));
	}

	/// <summary>
	/// Roots added here are skipped in Hit by comparing against hit.transform.root.
	/// </summary>
	internal void AddIgnoredRoot(Transform root)
	{
		this.ignored.Add(root);
	}

	public bool destroyOnHit = true;

	public ProjectileHitSpawn[] objectsToSpawnOnHit;

	/// <summary>
	/// Set after the first accepted hit unless goThroughAll; while set, Hit returns at once.
	/// </summary>
	private bool done;

	public float force;

	[HideInInspector]
	public ProjectileHitSticky PHSticky;

	public UnityEvent hitEvent;

	private bool m_HasControl;

	private PlayerEffect effect;

	private ProjectileHitEffect[] hitEffects;

	private BulletHitSfx hitSfx;

	[HideInInspector]
	public Transform gunThatShotMe;

	public float damage = 25f;

	public float effectMultiplier = 1f;

	private Vector3 startPos;

	/// <summary>
	/// X axis is distance from the spawn point in world units; Y multiplies damage.
	/// </summary>
	public AnimationCurve damageDropOffCurve;

	public bool damageSelfOnly;

	public bool ignoreBodypartModifier;

	public bool goThroughAll;

	public Action<RaycastHit> hitAction;

	private List<Transform> ignored = new List<Transform>();

	[HideInInspector]
	public int bulletBatchID;

	[HideInInspector]
	public int bulletBatchSize;

	[HideInInspector]
	public UnparentOnHit unparent;

	/// <summary>
	/// Above zero, hits heal the target by damage × this value instead of damaging it.
	/// </summary>
	public float healingMultiplier;

	/// <summary>
	/// Invoked with the character's root object before damage is applied, even for pickup hits.
	/// </summary>
	public Action<GameObject> HitPlayerAction;
}
