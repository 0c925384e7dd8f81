/*
 * On each physics step it lets accumulated movement damage decay and builds a speed multiplier
 * from crouching, swimming, healing, empty hands, body size and the damage curve. It then
 * accumulates input into movementVector and pushes every ragdoll rigidbody by it. Jump checks its
 * gates, resets the timers it shares with MovementDataHandler and StandingDataHandler, and starts
 * a coroutine that lifts the body along jumpCurve. TakeMovementDamage feeds the damage value that
 * both walking and jumping read through movementDamageCurve.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;

public class MovementHandler : MonoBehaviour
{
	public float friction = 0.9f;

	private float multiplier = 1f;

	private float movementM = 1f;

	public int jumps = 1;

	public float movementDamageDecay = 5f;

	private InputHandler inputHandler;

	public Vector3 movementVector;

	public float[] animationForceAmounts;

	private AnimationHandler animationHandler;

	private RigidbodyHolder allRigs;

	public AnimationCurve jumpCurve;

	public float jumpForce;

	private StandingDataHandler standingData;

	private MovementDataHandler data;

	private PlayerDeath death;

	private WobbleShake wobbleShake;

	private Hip hip;

	private Strength str;

	[EventRef]
	public string jumpSound;

	private Sitting sitting;

	private Swimming swimming;

	private Healing healing;

	private Player player;

	public float currentMoveDam;

	private List<Rigidbody> m_rigidbodies;

	public ParticleSystem airJumpPart;

	public AnimationCurve movementDamageCurve;

	private float currentMovementDamage;

	private void Start()
	{
		wobbleShake = GetComponentInChildren<WobbleShake>();
		death = GetComponent<PlayerDeath>();
		player = GetComponent<Player>();
		standingData = GetComponent<StandingDataHandler>();
		inputHandler = GetComponent<InputHandler>();
		animationHandler = GetComponent<AnimationHandler>();
		allRigs = GetComponent<RigidbodyHolder>();
		data = GetComponent<MovementDataHandler>();
		hip = GetComponentInChildren<Hip>();
		str = GetComponent<Strength>();
		sitting = GetComponent<Sitting>();
		swimming = GetComponent<Swimming>();
		healing = GetComponent<Healing>();
		m_rigidbodies = allRigs.AllRigs;
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		if (death.dead)
		{
			return;
		}
		float strength = str.strength;
		// The lerp factor is movementDamageDecay times the step, e.g. 5 × 0.02 = 0.1, so the
		// damage loses a tenth each step.
		currentMovementDamage = Mathf.Lerp(currentMovementDamage, 0f, movementDamageDecay * Time.fixedDeltaTime);
		currentMoveDam = movementDamageCurve.Evaluate(currentMovementDamage);
		// Simplified players still get the decay and the currentMoveDam update but receive no
		// forces.
		if (player.isSimplified)
		{
			return;
		}
		if (inputHandler.isCrouching)
		{
			multiplier = 0.7f;
		}
		else
		{
			multiplier = 1f;
		}
		if ((bool)swimming && swimming.isSwimming)
		{
			multiplier *= 0.9f;
		}
		if ((bool)healing && healing.isHealing)
		{
			// Healing replaces the value rather than scaling it, so any crouch or swim slowdown is
			// dropped.
			multiplier = 0.5f;
		}
		if ((bool)player.m_holding && !player.m_holding.heldObject && !player.m_holding.heldObjectOffHand)
		{
			multiplier *= 1.1f;
		}
		if (player.stats.healthAdd > 0f || player.stats.sizeMultiplier != 1f)
		{
			// Scale 2 gives 1.1, while scale 0.5 is first pulled halfway to 1 (0.75) and gives
			// 0.975, so shrinking slows less than growing speeds up.
			float scale = base.transform.root.localScale.x;
			if (scale < 1f)
			{
				scale = Mathf.Lerp(scale, 1f, 0.5f);
			}
			multiplier *= 1f + (scale - 1f) * 0.1f;
		}
		multiplier *= movementDamageCurve.Evaluate(currentMovementDamage);
		if (animationHandler.animationState < animationForceAmounts.Length && animationHandler.animationState >= 0)
		{
			movementVector += inputHandler.inputMovementDirection * animationForceAmounts[animationHandler.animationState];
		}
		// Input keeps accumulating, so with friction 0.9 the vector settles at 0.9/0.1 = 9 times
		// the per-step input force.
		movementVector *= friction;
		if (movementVector != Vector3.zero)
		{
			// Pow(1 + add, 0.7) gives about 1.62 for add 1. The recompute also runs while
			// movementM differs from 1, so it returns to 1 once the bonus is gone.
			if (player.stats.movementSpeedAdd > 0.01f || movementM != 1f)
			{
				movementM = Mathf.Pow(1f + player.stats.movementSpeedAdd * 1f, 0.7f);
			}
			for (int i = 0; i < m_rigidbodies.Count; i++)
			{
				if ((bool)m_rigidbodies[i])
				{
					// Drag up to 7 gives 1 and drag 14 or more gives 2, so heavily damped parts
					// get a larger push.
					float dragFactor = Mathf.Clamp(m_rigidbodies[i].drag / 7f, 1f, 2f);
					m_rigidbodies[i].AddForce(movementVector * (player.stats.speedMultiplier * dragFactor * movementM * strength * multiplier), ForceMode.Acceleration);
				}
			}
		}
	}

	public bool Jump(bool forceJump = false)
	{
		// forceJump skips every gate below, yet jumps is still decremented and can then fall below
		// zero.
		if (!forceJump)
		{
			if ((bool)swimming && swimming.isSwimming)
			{
				return false;
			}
			if ((bool)death && death.isDown)
			{
				return false;
			}
			if (!str || !sitting)
			{
				return false;
			}
			if (str.strength < 0.5f || sitting.isSeated)
			{
				return false;
			}
			if (data.sinceJump < 0.1f)
			{
				return false;
			}
			// Without extra jumps, a jump needs 0.5 s since the last one and ground contact within
			// the last 0.3 s.
			if (player.stats.extraJumps == 0 && (data.sinceJump < 0.5f || standingData.sinceGrounded > 0.3f))
			{
				return false;
			}
			if (jumps < 1)
			{
				return false;
			}
		}
		if (standingData.sinceGrounded > 0.3f && (bool)airJumpPart)
		{
			airJumpPart.transform.position = (player.footLeft.transform.position + player.footRight.transform.position) * 0.5f;
			airJumpPart.Play();
		}
		jumps--;
		data.sinceJump = 0f;
		standingData.sinceGrounded = 0f;
		GetComponent<PlayerSounds>().Jump();
		float jumpMultiplier = 1f;
		if ((bool)swimming && swimming.isSwimming)
		{
			// Non-forced jumps already return while swimming, so only forced jumps get this
			// doubling.
			jumpMultiplier = 2f;
		}
		if (player.stats.healthAdd > 0f)
		{
			jumpMultiplier *= 1f + (base.transform.localScale.x - 1f) * 0.1f;
		}
		StartCoroutine(AddJumpForce(jumpMultiplier));
		if (wobbleShake != null)
		{
			wobbleShake.AddShake(Vector3.up * -1f, 0.8f, Vector3.zero, 1f);
		}
		return true;
	}

	private IEnumerator AddJumpForce(float m)
	{
		float counter = 0f;
		for (int j = 0; j < m_rigidbodies.Count; j++)
		{
			Rigidbody rigidbody = m_rigidbodies[j];
			if ((bool)rigidbody)
			{
				// Zeroing vertical velocity first makes jump height independent of any earlier
				// fall or rise.
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0f, rigidbody.velocity.z);
			}
		}
		// Runs until counter passes the time of jumpCurve's last key or the player dies. The
		// walking multiplier read inside is the live field, so crouch or healing changes apply
		// mid-jump.
		while (counter < jumpCurve.keys[jumpCurve.length - 1].time && !death.dead)
		{
			counter += Time.deltaTime;
			for (int i = 0; i < m_rigidbodies.Count; i++)
			{
				Rigidbody rig = m_rigidbodies[i];
				if ((bool)rig)
				{
					float dragFactor = Mathf.Clamp(rig.drag / 7f, 1f, 2f);
					rig.AddForce(Vector3.up * multiplier * movementDamageCurve.Evaluate(currentMovementDamage) * player.stats.jumpMultiplier * dragFactor * jumpForce * m * jumpCurve.Evaluate(counter) * Time.deltaTime, ForceMode.Acceleration);
				}
			}
			// Resumes once per frame, which is why the force is scaled by Time.deltaTime rather
			// than the fixed step.
			yield return null;
		}
	}

	public void TakeMovementDamage(float movementDamage)
	{
		// Only 30% is kept, so damage 20 adds 6 to the value that FixedUpdate decays.
		movementDamage *= 0.3f;
		currentMovementDamage += movementDamage;
	}
}
