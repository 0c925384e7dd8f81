/*
 * In LateUpdate, sets local X rotation to (root's X angle + offset) × -multiplier. With the
 * default multiplier of -2 this doubles the sum; for example, 10 + 5 gives 30 degrees.
 */
using UnityEngine;

public class LugerRotationFix : MonoBehaviour
{
	private void Start()
	{
	}

	private void LateUpdate()
	{
		base.transform.localEulerAngles = new Vector3((this.root.localEulerAngles.x + this.offset) * -this.multiplier, 0f, 0f);
	}

	public Transform root;

	public float offset;

	public float multiplier = -2f;
}
