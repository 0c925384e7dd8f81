/*
 * Decides when a body part counts as grounded and handles being struck by cars. ManagedUpdate
 * increases sinceGrounded every frame unless alwaysOn, and Collide, run on collision enter and
 * stay, resets it. Collide skips the player's own body, early skydiving, looking down and
 * neverLand. A heavy, fast car hitting a controlled, unseated player deals damage and starts a
 * ragdoll fall, credited to the driver through NetworkOwner. Contacts flatter than
 * allowedSteepnesAngle report the ground to StandingDataHandler and the vehicle follower, and
 * steep contacts after long airtime knock the ragdoll up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Landfall.Network;
public class CollisionChecker : ManagedUpdateObject
{
	protected override void Start()
	{
		this.skydiving = base.GetComponentInParent<Skydiving>();
		this.anim = base.GetComponentInParent<AnimationHandler>();
		this.ragdoll = base.GetComponentInParent<RagdollHandler>();
		this.death = base.GetComponentInParent<PlayerDeath>();
		this.player = base.GetComponentInParent<Player>();
		this.sitting = base.GetComponentInParent<Sitting>();
		this.holder = base.GetComponentInParent<RigidbodyHolder>();
		this.playerSounds = base.GetComponentInParent<PlayerSounds>();
		this.pickupHandler = base.transform.root.GetComponent<InteractionHandler>();
		this.hasControl = base.transform.root.GetComponent<HasControl>();
		this.data = base.GetComponentInParent<StandingDataHandler>();
		Hip componentInChildren = base.transform.root.GetComponentInChildren<Hip>();
		if (componentInChildren)
		{
			this.hip = componentInChildren.transform;
		}
		PlayerCamera componentInChildren2 = base.transform.root.GetComponentInChildren<PlayerCamera>(true);
		if (componentInChildren2)
		{
			this.ownCamera = componentInChildren2.transform;
		}
		if (this.holder)
		{
			this.m_rigidbodies = holder.AllRigs;
		}
		base.Start();
	}
	public override void ManagedUpdate()
	{
		if (this.alwaysOn)
		{
			this.sinceGrounded = 0f;
			return;
		}
		this.sinceGrounded += Time.deltaTime;
	}
	private void OnCollisionStay(Collision collision)
	{
		this.Collide(collision);
	}
	private void OnCollisionEnter(Collision collision)
	{
		this.Collide(collision);
	}
	private void Collide(Collision collision)
	{
		if (collision.transform.root == base.transform.root)
		{
			return;
		}
		// Contacts in the first 0.3 s after a skydiving launch are ignored.
		if (this.skydiving && this.skydiving.enabled && this.skydiving.timeSinceLaunch < 0.3f)
		{
			return;
		}
		if (this.disableWhenLookDown && this.player.isLookingDown)
		{
			return;
		}
		if (this.player.neverLand)
		{
			return;
		}
		Car car = null;
		Rigidbody rigidbody = collision.rigidbody;
		if (rigidbody)
		{
			// Car damage is only checked when a PlayerDeath exists and this player has control.
			if (this.death && this.hasControl && this.hasControl.hasControl)
			{
				car = collision.gameObject.GetComponentInParent<Car>();
				if (car && this.sitting && !this.sitting.isSeated && this.sitting.sinceLeftSeat > 1f)
				{
					// The impulse is scaled by 0.05, so an impulse of 400 gives 20, above the
					// threshold of 15. The car must also exceed 8 m/s and a mass of 100, and must
					// not be the car the player follows.
					Vector3 vector = collision.impulse * 0.05f;
					if (vector.magnitude > 15f && rigidbody.velocity.magnitude > 8f && rigidbody.mass > 100f && this.player.vehicleFollower.currentCar != car)
					{
						// A NetworkOwner on the car is set to the driver's network index so the
						// damage is credited to them; without a networked driver the default owner
						// is passed.
						NetworkOwner networkOwner = null;
						Seat driverSeat = car.driverSeat;
						if (driverSeat)
						{
							Transform occupant = driverSeat.occupant;
							if (occupant)
							{
								Landfall.Network.NetworkPlayer componentRecursive = occupant.transform.root.GetComponent<Landfall.Network.NetworkPlayer>();
								if (componentRecursive)
								{
									byte index = componentRecursive.Index;
									networkOwner = car.gameObject.FetchComponent<NetworkOwner>();
									networkOwner.Init(index, null);
								}
							}
						}
						this.death.TakeDamage(Vector3.ClampMagnitude(vector, 200f), Vector3.zero, false, null, false, true, null, (networkOwner != null) ? networkOwner.InternalOwner : default, true, true, false);
						// The damage vector is capped at a length of 200, and the fall strength is
						// magnitude × 0.05 (20 gives 1).
						this.ragdoll.Fall(vector.magnitude * 0.05f, false);
					}
				}
			}
			// Rigidbodies lighter than 50 never count as ground.
			if (collision.rigidbody.mass < 50f)
			{
				return;
			}
		}
		// When inactive, contacts still count without an AnimationHandler or in animation states 0
		// and 6.
		if (!this.active && this.anim && (this.anim.animationState != 0 && this.anim.animationState != 6))
		{
			return;
		}
		// Only the first contact's normal is tested. With the default 60°, a 45° slope counts as
		// ground.
		if (Vector3.Angle(Vector3.up, collision.contacts[0].normal) < this.allowedSteepnesAngle)
		{
			// In this mode, grounding applies only after data has been airborne for 0.2 s.
			// sinceGrounded is set to 0.2 rather than 0, and the reported distance uses a point 2
			// units below the contact.
			if (this.onlyRemoveGravity)
			{
				if (this.data.sinceGrounded >= 0.2f)
				{
					this.sinceGrounded = 0.2f;
					if (this.data)
					{
						this.data.TouchGround(Mathf.Abs(this.hip.position.y - (collision.contacts[0].point.y - 2f)), collision.contacts[0].normal, collision.collider.gameObject.layer);
					}
				}
			}
			else
			{
				this.sinceGrounded = 0f;
				// The footstep plays at most once per activation and needs an impulse above 0.3;
				// SwitchActive(true) re-arms it.
				if (!this.hasPlayedGroundSound && this.playFootSound && Player.localPlayer != null && this.ownCamera)
				{
					if (collision.impulse.magnitude > 0.3f)
					{
						this.playerSounds.Footstep(TagToGroundID.GetGroundID(collision.collider.tag), this.ownCamera.position);
					}
					this.hasPlayedGroundSound = true;
				}
				if (this.data)
				{
					this.data.TouchGround(Mathf.Abs(this.hip.position.y - collision.contacts[0].point.y), collision.contacts[0].normal, collision.collider.gameObject.layer);
				}
			}
			// car is set only when the damage checks above ran. A car moving slower than 5 m/s is
			// touched, and a faster car gets no follower report.
			if (car)
			{
				if (collision.rigidbody.velocity.magnitude < 5f && this.player.vehicleFollower)
				{
					this.player.vehicleFollower.TouchCar(car);
					return;
				}
			}
			else
			{
				if (this.player.vehicleFollower)
				{
					this.player.vehicleFollower.TouchGround();
					return;
				}
			}
		}
		else
		{
			// After more than 10 s without ground and with skydiving disabled, a steep contact
			// calls Fall and TouchGround once per rigidbody and gives each rigidbody an upward
			// velocity change of 50.
			if (this.data && (double)this.data.sinceGrounded > 10.0 && this.skydiving && !this.skydiving.enabled)
			{
				for (int i = 0; i < this.m_rigidbodies.Count; i++)
				{
					this.ragdoll.Fall(2f, false);
					this.m_rigidbodies[i].AddForce(Vector3.up * (500f / 10f), ForceMode.VelocityChange);
					this.data.TouchGround(Mathf.Abs(this.hip.position.y - collision.contacts[0].point.y), collision.contacts[0].normal, collision.collider.gameObject.layer);
				}
			}
		}
	}
	public void SwitchActive(bool setActive)
	{
		this.active = setActive;
		if (setActive)
		{
			this.hasPlayedGroundSound = false;
		}
	}
	public bool disableWhenLookDown;
	private Transform hip;
	private StandingDataHandler data;
	/// <summary>
	/// Seconds since the last grounding contact; kept at 0 while alwaysOn.
	/// </summary>
	public float sinceGrounded;
	private InteractionHandler pickupHandler;
	private HasControl hasControl;
	public bool onlyRemoveGravity;
	private bool hasPlayedGroundSound;
	public bool playFootSound;
	private PlayerSounds playerSounds;
	private Skydiving skydiving;
	private RigidbodyHolder holder;
	private RagdollHandler ragdoll;
	private PlayerDeath death;
	private Player player;
	private Transform ownCamera;
	private AnimationHandler anim;
	private Sitting sitting;
	public bool alwaysOn;
	public bool active = true;
	public float allowedSteepnesAngle = 60f;
	private List<Rigidbody> m_rigidbodies;
}
