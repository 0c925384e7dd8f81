/*
 * Dash for a held weapon. DoDash finds the player holding the object and starts IDoDash. IDoDash
 * picks a direction and fires eventToCall. For each physics step until the curve's last key time,
 * it pushes the weapon's rigidbody and every rigidbody of the player along that direction.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class KatanaDash : MonoBehaviour
{
	public enum Dir
	{
		TransformForward,
		Up,
		PlayerForward,
		PlayerMovement
	}

	public Dir direction;

	public float dashForce = 1f;

	public float drag = 1f;

	public bool setGrounded;

	public float selfHelp = 0.2f;

	public float movementDirectionLerp;

	public AnimationCurve curve;

	private RigidbodyHolder rigHold;

	private HoldableObject holdable;

	private InputHandler input;

	public UnityEvent eventToCall;

	private Rigidbody rig;

	private Player player;

	private Vector3 dir;

	private void Start()
	{
		rig = base.GetComponentInParent<Rigidbody>();
		holdable = base.GetComponentInParent<HoldableObject>();
	}

	private void OnDisable()
	{
	}

	public void DoDash()
	{
		player = holdable.m_player;
		if (player != null)
		{
			rigHold = player.GetComponent<RigidbodyHolder>();
			base.StartCoroutine(IDoDash());
		}
	}

	private IEnumerator IDoDash()
	{
		dir = SetDir();
		eventToCall.Invoke();
		float totalTime = 0f;
		// The curve needs at least one key; its last key's time sets how long the dash lasts.
		while (totalTime < curve.keys[curve.length - 1].time)
		{
			yield return new WaitForFixedUpdate();
			// Nonzero movementDirectionLerp slowly steers the dash toward a freshly computed
			// direction.
			if (movementDirectionLerp != 0f)
			{
				dir = Vector3.Lerp(dir, SetDir(), Time.deltaTime * movementDirectionLerp);
			}
			totalTime += Time.fixedDeltaTime;
			// Copied each step, so changes to AllRigs during the loop do not affect this pass.
			Rigidbody[] allRigs = rigHold.AllRigs.ToArray();
			if (setGrounded && player != null)
			{
				player.standingData.sinceGrounded = 0f;
			}
			// The weapon gets selfHelp of the body's push, e.g. 0.2 of an impulse of 2.
			rig.AddForce(dir * dashForce * selfHelp * curve.Evaluate(totalTime), ForceMode.Impulse);
			for (int i = 0; i < allRigs.Length; i++)
			{
				allRigs[i].AddForce(dir * dashForce * curve.Evaluate(totalTime), ForceMode.Impulse);
				// drag multiplies velocity each step: 1 leaves it unchanged, 0.9 keeps 90%.
				allRigs[i].velocity *= drag;
			}
		}
	}

	/// <summary>
	/// PlayerForward uses camera forward and PlayerMovement uses input direction; any other value
	/// gives zero.
	/// </summary>
	private Vector3 SetDir()
	{
		if (direction == Dir.TransformForward)
		{
			return base.transform.forward;
		}
		if (direction == Dir.Up)
		{
			return Vector3.up;
		}
		if (direction == Dir.PlayerForward)
		{
			return player.m_playerCamera.transform.forward;
		}
		if (direction == Dir.PlayerMovement)
		{
			return player.input.inputMovementDirection;
		}
		return Vector3.zero;
	}
}
