/*
 * While the player is seated, copies each pair's t2 world position and rotation onto t1 every
 * LateUpdate.
 */
using UnityEngine;

public class PlayerIKHandlerLate : MonoBehaviour
{
	public Transform2[] moveTargets;

	private Holding holding;

	private Sitting sitting;

	private Player player;

	private bool isSitting;

	private void Start()
	{
		holding = GetComponentInParent<Holding>();
		sitting = GetComponentInParent<Sitting>();
		player = GetComponentInParent<Player>();
	}

	private void LateUpdate()
	{
		if (sitting.isSeated)
		{
			for (int i = 0; i < moveTargets.Length; i++)
			{
				// Values are set in world space, so t1's parent does not change the result.
				moveTargets[i].t1.position = moveTargets[i].t2.position;
				moveTargets[i].t1.rotation = moveTargets[i].t2.rotation;
			}
		}
	}
}
