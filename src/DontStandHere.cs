/*
 * Pushes players out of this trigger by adding velocity to their rigidbodies on each physics step
 * they stay inside. It waits for any parent PhysicsLerp to report done. Bodies with drag above 2
 * are pushed toward the ring's blue position when TheRing exists, and along this object's forward
 * axis otherwise.
 */
using UnityEngine;

public class DontStandHere : MonoBehaviour
{
	public float force = 0.5f;

	private PhysicsLerp lerp;

	private void Start()
	{
		lerp = GetComponentInParent<PhysicsLerp>();
	}

	private void OnTriggerStay(Collider other)
	{
		if ((bool)lerp && !lerp.done)
		{
			return;
		}
		Player player = other.transform.root.GetComponent<Player>();
		if (!player)
		{
			return;
		}
		if ((bool)TheRing.Instance)
		{
			Rigidbody[] array = player.GetComponent<RigidbodyHolder>().AllRigs.ToArray();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].drag > 2f)
				{
					// VelocityChange ignores mass, so each qualifying body gains force units of
					// speed per step, 0.5 by default.
					array[i].AddForce((TheRing.Instance.currentBluePosition - array[i].transform.position).normalized * force, ForceMode.VelocityChange);
				}
			}
			return;
		}
		Rigidbody[] array2 = player.GetComponent<RigidbodyHolder>().AllRigs.ToArray();
		for (int i = 0; i < array2.Length; i++)
		{
			if (array2[i].drag > 2f)
			{
				array2[i].AddForce(base.transform.forward.normalized * force, ForceMode.VelocityChange);
			}
		}
	}
}
