/*
 * Tracks ground contact. TouchGround marks the player grounded and records the distance, slope and
 * layer. FixedUpdate advances the airborne timers only in steps with no contact report. It then
 * clears the report flag, so contact must be reported again every step. Long falls end in Land,
 * which plays a sound and may ragdoll the player.
 */
using UnityEngine;

public class StandingDataHandler : MonoBehaviour {
	[HideInInspector]
	internal int currentGroundLayer;
	public float sinceGrounded;
	public float sinceLanded;
	public float distanceToGround = 1;
	public bool isGrounded;
	private bool hasRecievedTouchedGround;
	MovementDataHandler moveMentData;
	MovementHandler move;
	PlayerKnockback knockback;
	WobbleShake wobbleShake;
	Sitting sitting;

	Player player;

	bool wasGroundedThisFrame;

    Skydiving skydiving;
	// Use this for initialization
	void Start () {
		wobbleShake = GetComponentInChildren<WobbleShake>();
		knockback = GetComponent<PlayerKnockback>();
		move = GetComponent<MovementHandler>();
		sitting = GetComponent<Sitting>();
		player = GetComponent<Player>();
        skydiving = GetComponent<Skydiving>();
    }

    private void FixedUpdate() {
		if (!hasRecievedTouchedGround) {
			// Seated or simplified players keep sinceGrounded at one step's worth.
			if (sitting.isSeated || player.isSimplified) {
				sinceGrounded = 0;
			}
			sinceGrounded += Time.fixedDeltaTime;
			sinceLanded += Time.fixedDeltaTime;
			// moveMentData is assigned only here, and TouchGround reads it.
			moveMentData = GetComponent<MovementDataHandler>();


			// isGrounded stays true for 0.05 seconds after the last contact.
			if(sinceGrounded > 0.05) {
				isGrounded = false;
			}
		}
		hasRecievedTouchedGround = false;
	}

	private void LateUpdate() {

	}

	public void TouchGround(float distance, Vector3 normal, int groundLayer) {
		if (sinceGrounded > 0.5 && wobbleShake) {
			// The shake strength grows as 2 × t^1.5, so 1 second airborne gives 2 and 4 seconds
			// give 16.
			wobbleShake.AddShake(-Vector3.up * 2 * Mathf.Pow(sinceGrounded, 1.5f),0.8f, Vector3.zero, 1);
		}

		if (sinceGrounded > 0.5) {
			Land(sinceGrounded);
		}

		sinceGrounded = 0;
		isGrounded = true;
		// The first contact of a step sets the distance; later contacts in the same step only
		// raise it.
		if (distance > distanceToGround || !hasRecievedTouchedGround) {
			distanceToGround = distance;
		}
		hasRecievedTouchedGround = true;
		moveMentData.SetSlope(normal);
		currentGroundLayer = groundLayer;
		// Jumps are refilled to 1 + extra jumps only once more than 0.2 seconds have passed since
		// jumping.
		if (moveMentData.sinceJump > 0.2f) {
			move.jumps = 1 + player.stats.extraJumps;
		}
	}

	void Land(float landForce) {
        // Landing is skipped while Skydiving is enabled.
        if (this.skydiving.enabled) return;
        sinceLanded = 0;
        GetComponent<PlayerSounds>().Land();
		if (landForce * player.stats.gravityMultiplier > 3f) {
			// The fall lasts landForce × 0.5, capped at 0.5 seconds. With gravityMultiplier 1,
			// only landForce above 3 ragdolls the player, which always gives 0.5.
			GetComponent<RagdollHandler>().Fall(Mathf.Clamp(landForce * 0.5f, 0, 0.5f), false);
		}
	}
}
