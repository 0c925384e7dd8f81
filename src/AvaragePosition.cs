/*
 * Places this object each LateUpdate at the average of the listed transforms' positions, plus an
 * offset rotated by the RotationTarget child and scaled by the root's x scale.
 */
using UnityEngine;

public class AvaragePosition : MonoBehaviour
{
	public Transform[] transforms;

	private Transform rotationHelper;

	public Vector3 offset;

	private void Start()
	{
		this.rotationHelper = base.transform.root.GetComponentInChildren<RotationTarget>().transform;
	}

	private void LateUpdate()
	{
		Vector3 b = Vector3.zero;
		for (int i = 0; i < this.transforms.Length; i++)
		{
			b += this.transforms[i].position;
		}
		b /= (float)this.transforms.Length;
		base.transform.position = b + this.rotationHelper.TransformDirection(this.offset * base.transform.root.localScale.x);
	}
}
