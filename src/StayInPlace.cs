/*
 * While the player is alive, not simplified and giving no movement input, pulls the rig
 * horizontally toward a stored stop point. Movement input moves that point to a predicted
 * position. If the rig drifts more than 2 units, it is released for a step and re-anchored at its
 * current position.
 */
using UnityEngine;

public class StayInPlace : ManagedFixedUpdateObject {
	InputHandler input;
	public Rigidbody rig;
	Vector3 stopPosition;
	bool isBroken;
	float force = 35f;
	float strength = 1;
	float prediction = 0.2f;

	PlayerDeath death;
	Player player;
	Strength str;
	protected override void Start() {
		str = GetComponent<Strength>();
		player = GetComponent<Player>();
		input = GetComponent<InputHandler>();
		death = GetComponent<PlayerDeath>();
		stopPosition = rig.position;
		base.Start();
	}

	public override void ManagedFixedUpdate() {
		if (death.dead)
			return;

		if (player.isSimplified)
			return;

		strength = str.strength;
		if (input.inputMovementDirection.magnitude > 0.1f) {
			// The anchor leads the rig by 0.2 seconds of travel, so 5 units per second puts it 1
			// unit ahead.
			stopPosition = rig.position + rig.velocity * prediction;
			isBroken = false;
			return;
		}
		if (!isBroken) {
			if (Vector3.Distance(stopPosition, rig.position) > 2) {
				isBroken = true;
				return;
			}
			Vector3 dist = stopPosition - rig.position;
			dist.y = 0;
			// The pull is 35 × strength per unit of horizontal distance, so 0.5 away gives 17.5.
			rig.AddForce(dist * force * strength, ForceMode.Acceleration);
		} else {
			stopPosition = rig.position;
			isBroken = false;
		}
	}

	public void Recoil(Vector3 recoilDir) {
		stopPosition = rig.position + recoilDir * 0.5f;
		isBroken = false;
		// Only upward recoil lowers sinceGrounded, by 0.003 per unit: recoil 100 lowers it by 0.3.
		// It stays between -1 and 100.
		player.standingData.sinceGrounded -= Mathf.Clamp(recoilDir.y * 0.003f, 0, 100);
		player.standingData.sinceGrounded = Mathf.Clamp(player.standingData.sinceGrounded, -1, 100);
	}
}
