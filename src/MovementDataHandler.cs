/*
 * Works out the character's movement directions each frame from rotationTarget. The forward
 * direction is tilted by a slope value that SetSlope sets from a ground normal and that Update
 * lets fade toward zero. MovementHandler.Jump resets sinceJump and reads it to space jumps apart.
 * GetSmallestLegAngle reports the angle of whichever knee points closer to straight down.
 */
using UnityEngine;

public class MovementDataHandler : MonoBehaviour
{
	[HideInInspector]
	public float sinceJump = 1f;

	[HideInInspector]
	public Vector3 groundedForward;

	[HideInInspector]
	public Vector3 right;

	[HideInInspector]
	public Vector3 left;

	[HideInInspector]
	public Vector3 groundedBack;

	private Transform hip;

	private Transform torso;

	public Transform rotationTarget;

	[HideInInspector]
	public float slopeStrenght;

	public float slopeVelocityStrenght;

	[HideInInspector]
	public Vector3 groundNormal;

	private InputHandler inputHandler;

	private Transform leftKnee;

	private Transform rightKnee;

	private void Start()
	{
		inputHandler = GetComponent<InputHandler>();
		hip = GetComponentInChildren<Hip>().transform;
		torso = GetComponentInChildren<Torso>().transform;
		if (!rotationTarget)
		{
			rotationTarget = GetComponentInChildren<RotationTarget>().transform;
		}
		KneeLeft kneeLeft = GetComponentInChildren<KneeLeft>();
		if ((bool)kneeLeft)
		{
			leftKnee = kneeLeft.transform;
		}
		KneeRight kneeRight = GetComponentInChildren<KneeRight>();
		if ((bool)kneeRight)
		{
			rightKnee = kneeRight.transform;
		}
	}

	private void Update()
	{
		sinceJump += Time.deltaTime;
		groundedForward = rotationTarget.forward;
		// The target's own pitch is replaced by slopeStrenght, so forward (0,0,1) with
		// slopeStrenght 0.5 normalizes to about (0, 0.447, 0.894).
		groundedForward.y = slopeStrenght * 1f;
		groundedForward = groundedForward.normalized;
		groundedBack = -groundedForward;
		right = rotationTarget.right;
		left = -rotationTarget.right;
		// Without fresh SetSlope calls the tilt fades out, while slopeVelocityStrenght keeps its
		// last value.
		slopeStrenght = Mathf.Lerp(slopeStrenght, 0f, Time.deltaTime * 1f);
	}

	public void SetSlope(Vector3 normal)
	{
		groundNormal = normal;
		// Positive y means the ground rises ahead: right (1,0,0) with normal (0,0.707,-0.707)
		// gives y 0.707, and flat ground gives 0.
		Vector3 slopeDirection = Vector3.Cross(rotationTarget.right, normal);
		slopeStrenght = slopeDirection.y;
		// The same test runs along the input direction, whose horizontal perpendicular stands in
		// for right.
		Vector3 movementSlope = Vector3.Cross(Vector3.Cross(Vector3.up, inputHandler.inputMovementDirection), normal);
		slopeVelocityStrenght = movementSlope.y;
	}

	public float GetSmallestLegAngle()
	{
		// Needs both KneeLeft and KneeRight children, since Start leaves the knee fields unset
		// when they are missing.
		float leftAngle = Vector3.Angle(leftKnee.forward, Vector3.down);
		float rightAngle = Vector3.Angle(rightKnee.forward, Vector3.down);
		if (leftAngle < rightAngle)
		{
			return leftAngle;
		}
		return rightAngle;
	}
}
