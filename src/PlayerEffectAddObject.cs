/*
 * Effect that spawns objectToAdd at the target's root pose, parented under that root.
 */
using UnityEngine;

public class PlayerEffectAddObject : PlayerEffect
{
	public GameObject objectToAdd;

	public override void DoEffect(Transform target, float multiplier)
	{
		UnityEngine.Object.Instantiate(objectToAdd, target.transform.root.position, target.transform.root.rotation, target.root);
	}
}
