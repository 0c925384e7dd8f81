/*
 * Each LateUpdate, turns the object to face its horizontal movement direction. Moves of 0.1 units
 * or less per frame are ignored, so it keeps its heading when nearly still.
 */
using UnityEngine;

public class PillarRotation : MonoBehaviour
{
	private void Start()
	{
		this.emission = this.part.emission;
		this.lastPos = base.transform.position;
	}

	private void LateUpdate()
	{
		this.currentMovementDelta = base.transform.position - this.lastPos;
		this.lastPos = base.transform.position;
		// Vertical motion is removed before the check, so rising or falling never tilts it.
		this.currentMovementDelta.y = 0f;
		if (this.currentMovementDelta.magnitude > 0.1f)
		{
			base.transform.rotation = Quaternion.LookRotation(this.currentMovementDelta);
		}
	}

	private Vector3 currentMovementDelta;

	private Vector3 lastPos;

	public ParticleSystem part;

	private ParticleSystem.EmissionModule emission;
}
