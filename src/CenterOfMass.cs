/*
 * Moves the parent Rigidbody's center of mass to this object's position at Start, and Reset
 * restores the default computed center.
 */
using UnityEngine;
public class CenterOfMass : MonoBehaviour
{
	private void Start()
	{
		this.rig = base.GetComponentInParent<Rigidbody>();
		this.rig.centerOfMass = this.rig.transform.InverseTransformPoint(base.transform.position);
	}
	public void Reset()
	{
		this.rig.ResetCenterOfMass();
	}
	private Rigidbody rig;
}
