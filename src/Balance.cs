/*
 * Keeps a ragdoll upright by pushing its feet under the horizontal center of mass each physics
 * step. ManagedFixedUpdate averages the world centers of mass of all child rigidbodies and
 * flattens the result to y = 0. BalanceLegs then drives both feet by the gap from their midpoint,
 * and CenterLegs drives each foot by its own gap. Both scale by strength and by per-state force
 * tables indexed with the shared animation state. Simplified or dead players get no forces.
 */
using UnityEngine;

public class Balance : ManagedFixedUpdateObject
{
	private Rigidbody handLeft;

	private Rigidbody handRight;

	private Rigidbody footLeft;

	private Rigidbody footRight;

	private Rigidbody hip;

	private Vector3 centerOfMass;

	private Rigidbody[] allRigs;

	public float[] balanceForce;

	private float crouchMultiplier = 1f;

	public float[] footCenterForces;

	private AnimationHandler animationHandler;

	private PlayerDeath death;

	private Strength str;

	private float muscleMultiplier;

	private InputHandler input;

	private Player player;

	protected override void Start()
	{
		this.player = base.GetComponent<Player>();
		this.death = base.GetComponent<PlayerDeath>();
		this.str = base.GetComponent<Strength>();
		this.input = base.GetComponent<InputHandler>();
		// Collected once at start, so the center of mass covers only the rigidbodies present then.
		this.allRigs = base.GetComponentsInChildren<Rigidbody>();
		HandLeft componentInChildren = base.GetComponentInChildren<HandLeft>();
		if (componentInChildren)
		{
			this.handLeft = componentInChildren.GetComponent<Rigidbody>();
		}
		HandRight componentInChildren2 = base.GetComponentInChildren<HandRight>();
		if (componentInChildren2)
		{
			this.handRight = componentInChildren2.GetComponent<Rigidbody>();
		}
		// The foot forces act on the knee rigidbodies.
		this.footLeft = base.GetComponentInChildren<KneeLeft>().GetComponent<Rigidbody>();
		this.footRight = base.GetComponentInChildren<KneeRight>().GetComponent<Rigidbody>();
		this.hip = base.GetComponentInChildren<Hip>().GetComponent<Rigidbody>();
		this.animationHandler = base.GetComponent<AnimationHandler>();
		base.Start();
	}

	public override void ManagedFixedUpdate()
	{
		if (this.player.isSimplified)
		{
			return;
		}
		if (this.death.dead)
		{
			return;
		}
		if (this.animationHandler.animationState >= this.footCenterForces.Length || this.animationHandler.animationState < 0)
		{
			return;
		}
		this.muscleMultiplier = this.str.strength;
		this.centerOfMass = Vector3.zero;
		Rigidbody[] array = this.allRigs;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i])
			{
				this.centerOfMass += array[i].worldCenterOfMass;
			}
		}
		this.centerOfMass /= (float)this.allRigs.Length;
		// Height is discarded so only the horizontal offset drives the corrective forces.
		this.centerOfMass.y = 0f;
		this.BalanceLegs();
		this.CenterLegs();
	}

	private void CenterLegs()
	{
		// Reference points lie half a unit ahead of each knee along its forward axis, and the
		// forces are applied at those points.
		Vector3 a = this.footLeft.transform.position + this.footLeft.transform.forward * 0.5f;
		Vector3 a2 = this.footRight.transform.position + this.footRight.transform.forward * 0.5f;
		Vector3 vector = a;
		// A foot is pulled only when its point sits more than 0.3 below the hip's center of mass,
		// e.g. a hip at 1.0 needs the point below 0.7.
		if (a.y + 0.3f < this.hip.worldCenterOfMass.y)
		{
			vector.y = 0f;
			this.footLeft.AddForceAtPosition((this.centerOfMass - vector) * this.muscleMultiplier * this.footCenterForces[this.animationHandler.animationState], a, ForceMode.Acceleration);
		}
		Vector3 vector2 = a2;
		if (vector2.y + 0.3f < this.hip.worldCenterOfMass.y)
		{
			vector2.y = 0f;
			this.footRight.AddForceAtPosition((this.centerOfMass - vector2) * this.muscleMultiplier * this.footCenterForces[this.animationHandler.animationState], a2, ForceMode.Acceleration);
		}
	}

	private void BalanceLegs()
	{
		Vector3 a = this.footLeft.transform.position + this.footLeft.transform.forward * 0.5f;
		Vector3 a2 = this.footRight.transform.position + this.footRight.transform.forward * 0.5f;
		Vector3 vector = (a + a2) / 2f;
		// A feet midpoint within 0.3 of the hip height, or above it, means the body is not
		// standing, so no balance force is added.
		if (vector.y + 0.3f > this.hip.worldCenterOfMass.y)
		{
			return;
		}
		vector.y = 0f;
		// Both feet get the same force, e.g. a center at (1,0,0) and a midpoint at (0,0,0) push
		// both along +x, times strength and the state's balance force.
		Vector3 force = this.centerOfMass - vector;
		this.footLeft.AddForceAtPosition(force * this.muscleMultiplier * this.crouchMultiplier * this.balanceForce[this.animationHandler.animationState], a, ForceMode.Acceleration);
		this.footRight.AddForceAtPosition(force * this.muscleMultiplier * this.crouchMultiplier * this.balanceForce[this.animationHandler.animationState], a2, ForceMode.Acceleration);
	}
}
