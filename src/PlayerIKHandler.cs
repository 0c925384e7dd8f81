/*
 * Drives hand IK while the player is seated. On entering or leaving a seat it toggles the first
 * child once. Each LateUpdate while seated, it pins this object to a fixed local offset and places
 * each hand. A hand snaps to a held object's hand point when there is one; otherwise
 * DoSimulatedPID eases it toward a point in front of the camera.
 */
using UnityEngine;

public class PlayerIKHandler : MonoBehaviour
{
	public Transform handLeft;

	public Transform handRight;

	public Transform hip;

	private GameObject ikRoot;

	private Holding holding;

	private Sitting sitting;

	private Player player;

	private bool isSitting;

	private Vector3 vel = Vector3.zero;

	private Vector3 velRight = Vector3.zero;

	private Vector3 lastPos;

	private bool firstSiulation = true;

	private void Start()
	{
		ikRoot = base.transform.GetChild(0).gameObject;
		holding = GetComponentInParent<Holding>();
		sitting = GetComponentInParent<Sitting>();
		player = GetComponentInParent<Player>();
	}

	private void LateUpdate()
	{
		if (sitting.isSeated)
		{
			if (!isSitting)
			{
				ikRoot.SetActive(value: true);
				isSitting = true;
			}
			base.transform.localPosition = new Vector3(0f, -1.3f, 0.3f);
			if ((bool)holding.heldObjectOffHand)
			{
				handLeft.transform.position = holding.heldObjectOffHand.rightHandPos.position;
			}
			else
			{
				DoSimulatedPID(handLeft, player.m_playerCamera.transform.TransformPoint(-0.1f, -0.25f, 0.35f), sitting.currentSeat.hipConnectionRig);
			}
			if ((bool)holding.heldObject)
			{
				if (!holding.heldObjectOffHand && (bool)holding.heldObject.leftHandPos)
				{
					handLeft.transform.position = holding.heldObject.leftHandPos.position;
					DoSimulatedPID(handLeft, player.m_playerCamera.transform.TransformPoint(-0.1f, -0.25f, 0.35f), sitting.currentSeat.hipConnectionRig);
				}
				handRight.transform.position = holding.heldObject.rightHandPos.position;
			}
			else
			{
				DoSimulatedPID(handRight, player.m_playerCamera.transform.TransformPoint(0.1f, -0.25f, 0.35f), sitting.currentSeat.hipConnectionRig);
			}
		}
		else if (isSitting)
		{
			ikRoot.SetActive(value: false);
			isSitting = false;
		}
	}

	public void DoSimulatedPID(Transform targetTransform, Vector3 targetPosition, Rigidbody vehicleRig = null)
	{
		// The step time is capped at 0.02 s. The desired velocity is 15 times the offset: a 0.1
		// offset asks for 1.5 per second, which moves the hand at most 0.03 in one step. handRight
		// keeps its own smoothed velocity, and every other transform shares vel.
		float t = Mathf.Clamp(Time.smoothDeltaTime, 0f, 0.02f);
		bool isRight = targetTransform == handRight;
		Vector3 v = FRILerp.Lerp(isRight ? velRight : vel, (targetPosition - targetTransform.position) * 15f, 20f, true);
		if (isRight)
		{
			velRight = v;
		}
		else
		{
			vel = v;
		}
		targetTransform.position += v * t;
	}
}
