/*
 * RigidbodyMovment pairs a rigidbody with a force scale, and Skydiving and Standing use it in
 * arrays. Standing runs from a managed fixed update. While the player is alive, not simplified and
 * grounded, it lifts each rig by a curve chosen by animation state. The lift is capped by a second
 * curve evaluated at a countdown.
 */
using UnityEngine;

/// <summary>
/// Serializable so arrays of these can be edited in the inspector.
/// </summary>
[System.Serializable]
public class RigidbodyMovment {
	public Rigidbody rig;
	public float force;
}

public class Standing : ManagedFixedUpdateObject {
	public RigidbodyMovment[] rigsToLift;


	public AnimationCurve[] animationLiftCurves;

	public AnimationCurve forceCapCurve;
	public float forceCapTime;

	StandingDataHandler standingData;
	AnimationHandler animationHandler;
	public float offset;
	float muscleMultiplier = 1f;

	PlayerDeath death;
	Strength str;

	InputHandler input;
	float standingMulti = 1;
	protected override void Start() {
		death = GetComponent<PlayerDeath>();
		str = GetComponent<Strength>();
		standingData = GetComponent<StandingDataHandler>();
		moveData = GetComponent<MovementDataHandler>();
		player = GetComponent<Player>();
		animationHandler = GetComponent<AnimationHandler>();
		input = GetComponent<InputHandler>();
		base.Start();
	}

	MovementDataHandler moveData;
	Player player;

	public override void ManagedFixedUpdate() {
		if (death.dead)
			return;
		if (player.isSimplified)
			return;
		// The countdown moves the sample point along forceCapCurve until it reaches zero.
		if (forceCapTime > 0) {
			forceCapTime -= Time.deltaTime;
		}
		muscleMultiplier = str.strength;

		// Animation states with no lift curve apply no lift.
		if (animationHandler.animationState >= animationLiftCurves.Length || animationHandler.animationState < 0)
			return;
		if (standingData.isGrounded) {
			Stand(animationLiftCurves[animationHandler.animationState]);
		}
	}
	void Stand(AnimationCurve curve) {
		float inputMulti = 0;

		if (input.isCrouching) {
			inputMulti = 0.35f;
		}
		float forceCap = forceCapCurve.Evaluate(forceCapTime);
		foreach (RigidbodyMovment patch in rigsToLift) {
			// The sample point is distance to ground ÷ scale + 0.35 when crouching + offset − 0.2
			// × slope velocity. At distance 1, scale 1 and crouching, it is 1.35 plus offset and
			// slope. The result is clamped between -100 and the cap.
			patch.rig.AddForce(Vector3.up * standingMulti * muscleMultiplier * patch.force * Mathf.Clamp(curve.Evaluate(standingData.distanceToGround / transform.localScale.x + inputMulti + offset + moveData.slopeVelocityStrenght * -0.2f), -100, forceCap), ForceMode.Acceleration);
		}
	}
}
