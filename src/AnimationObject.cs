/*
 * Drives one rigidbody of a physics-animated character by adding per-state forces and torques each
 * fixed step. ManagedFixedUpdate picks a PhysicsAnimation from the shared animation state, either
 * by array index or by matching specificID. Play then applies torque, then force, then updates a
 * step-phase multiplier. The multiplier fades toward zero when the step handler's foot side
 * differs from the side this object last tracked; once it is low, ChangeStep waits out the delay,
 * fires the forward or backwards event and adopts the new side. Death muscle function and strength
 * scale all output.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationObject : ManagedFixedUpdateObject
{
	public bool useSpecificAnim;

	private PhysicsAnimation currentAnim;

	private InputHandler input;

	public PhysicsAnimation[] animations;

	private Rigidbody rig;

	private StepHandler stepHandler;

	private Transform hip;

	public float smoothing;

	public float delay;

	private float counter;

	public bool onlyOnInput;

	/// <summary>
	/// Step side this object last switched to; compared with isLeft to choose the forward or
	/// backwards vectors.
	/// </summary>
	private bool isCurrentlyLeft;

	public bool isLeft;

	public UnityEvent switchToForwardEvent;

	public UnityEvent switchToBackwardsEvent;

	/// <summary>
	/// Phase weight on forces and torques, eased between 0 and 1 by SetMultiplier; starts at full
	/// strength.
	/// </summary>
	public float multiplier = 1f;

	public bool dontAnimateIfHoldingSomething;

	private Holding holding;

	private AnimationHandler animationHandler;

	private PlayerDeath death;

	private Player player;

	private float muscleMultiplier = 1f;

	private Strength str;

	private InteractionHandler interaction;

	protected override void Start()
	{
		this.input = base.transform.root.GetComponent<InputHandler>();
		this.animationHandler = base.transform.root.GetComponent<AnimationHandler>();
		this.rig = base.GetComponent<Rigidbody>();
		this.stepHandler = base.transform.root.GetComponent<StepHandler>();
		this.holding = base.transform.root.GetComponent<Holding>();
		this.player = base.transform.root.GetComponent<Player>();
		this.death = base.transform.root.GetComponent<PlayerDeath>();
		Hip componentInChildren = base.transform.root.GetComponentInChildren<Hip>();
		if (componentInChildren)
		{
			this.hip = componentInChildren.transform;
		}
		this.str = base.transform.root.GetComponent<Strength>();
		this.interaction = base.GetComponentInParent<InteractionHandler>();
		base.Start();
	}

	public override void ManagedFixedUpdate()
	{
		this.currentAnim = null;
		if (this.player.isSimplified)
		{
			return;
		}
		if (this.death)
		{
			// A negative muscle function stops all animation. Otherwise it becomes the base scale,
			// e.g. 0.5 with strength 0.8 gives 0.4.
			if (this.death.muscleFunction < 0f)
			{
				return;
			}
			this.muscleMultiplier = this.death.muscleFunction;
		}
		this.muscleMultiplier *= this.str.strength;
		if (this.onlyOnInput && this.input.inputMovementDirection.magnitude < 0.1f)
		{
			return;
		}
		if (this.holding && this.dontAnimateIfHoldingSomething && this.holding.heldObject)
		{
			return;
		}
		// Every animation whose specificID equals the state is played, so duplicate IDs apply
		// their forces more than once in the same step.
		if (this.useSpecificAnim)
		{
			for (int i = 0; i < this.animations.Length; i++)
			{
				if (this.animationHandler.animationState == this.animations[i].specificID)
				{
					this.currentAnim = this.animations[i];
					this.Play();
				}
			}
			return;
		}
		// In index mode, states outside the array bounds are ignored rather than throwing.
		if (this.animationHandler.animationState >= this.animations.Length || this.animationHandler.animationState < 0)
		{
			return;
		}
		this.currentAnim = this.animations[this.animationHandler.animationState];
		this.Play();
	}

	private void Play()
	{
		// State 0 applies nothing, even in specific-ID mode, and also skips the step-phase update.
		if (this.animationHandler.animationState == 0)
		{
			return;
		}
		this.AddTorque();
		this.AddForce();
		this.SetMultiplier();
	}

	private void AddForce()
	{
		if (this.interaction.hasTranscended)
		{
			return;
		}
		if (this.muscleMultiplier == 0f)
		{
			return;
		}
		Vector3 vector = Vector3.zero;
		Vector3 a = Vector3.zero;
		// Forward vectors apply while the tracked step side equals this object's side; otherwise
		// the backwards ones apply.
		if (this.isCurrentlyLeft == this.isLeft)
		{
			a = this.currentAnim.forwardForce;
		}
		else
		{
			a = this.currentAnim.backwardsForce;
		}
		if (this.currentAnim.forceSpace == PhysicsAnimation.ForceSpace.World)
		{
			vector = a;
		}
		if (this.currentAnim.forceSpace == PhysicsAnimation.ForceSpace.Hip)
		{
			vector = this.hip.TransformDirection(a);
		}
		if (this.currentAnim.forceSpace == PhysicsAnimation.ForceSpace.InputDirection)
		{
			// Input-direction space keeps the vertical component and scales the movement input by
			// z; x is not read.
			Vector3 a2 = Vector3.zero;
			a2.y = a.y;
			a2 += this.input.inputMovementDirection * a.z;
			vector = a2;
		}
		// Acceleration mode makes the result independent of the body's mass.
		this.rig.AddForce(vector * this.muscleMultiplier * this.multiplier, ForceMode.Acceleration);
		// Pulls this body toward the hip's local YZ plane: its position is taken into hip space,
		// the sideways x is zeroed, and the point is mapped back, so the pull grows with sideways
		// distance.
		if (this.currentAnim.centerForce != 0f)
		{
			Vector3 vector2 = this.hip.InverseTransformPoint(base.transform.position);
			vector2.x = 0f;
			vector2 = this.hip.TransformPoint(vector2);
			this.rig.AddForce((vector2 - base.transform.position) * this.currentAnim.centerForce, ForceMode.Acceleration);
		}
	}

	private void AddTorque()
	{
		if (this.interaction.hasTranscended)
		{
			return;
		}
		if (this.muscleMultiplier == 0f)
		{
			return;
		}
		Vector3 a;
		if (this.isCurrentlyLeft == this.isLeft)
		{
			// Torque vectors are always taken in hip space.
			a = this.hip.TransformDirection(this.currentAnim.forwardTorque);
		}
		else
		{
			a = this.hip.TransformDirection(this.currentAnim.backwardsTorque);
		}
		this.rig.AddTorque(a * this.muscleMultiplier * this.multiplier, ForceMode.Acceleration);
	}

	private void SetMultiplier()
	{
		if (this.smoothing != 0f)
		{
			// Target weight is 0 while the tracked side lags the step handler and 1 once they
			// agree. With smoothing 5 the weight moves 20% of the way per step, e.g. 1, 0.8, 0.64,
			// and it drops under 0.1 after 11 steps.
			float target = 1f;
			if (this.isCurrentlyLeft != this.stepHandler.isLeft)
			{
				target = 0f;
			}
			this.multiplier = Mathf.Lerp(this.multiplier, target, 1f / this.smoothing);
			// The side switches only once the weight is nearly zero, so the new direction starts
			// weak and then ramps back up.
			if (this.multiplier < 0.1f)
			{
				this.ChangeStep();
				return;
			}
		}
		else
		{
			this.ChangeStep();
		}
	}

	private void ChangeStep()
	{
		if (this.isCurrentlyLeft == this.stepHandler.isLeft)
		{
			return;
		}
		// Inside a fixed step Time.deltaTime returns the fixed timestep. The counter grows only
		// while the sides differ; with delay 0 the switch happens on the first call.
		this.counter += Time.deltaTime;
		if (this.counter < this.delay)
		{
			return;
		}
		this.counter = 0f;
		// Which event fires depends on whether the new step side is this object's side.
		if (this.stepHandler.isLeft == this.isLeft)
		{
			this.switchToForwardEvent.Invoke();
		}
		else
		{
			this.switchToBackwardsEvent.Invoke();
		}
		this.isCurrentlyLeft = this.stepHandler.isLeft;
	}
}
