/*
 * While the object is held, gives this object's AddScreenShake the holder's child WobbleShake,
 * looking it up only when unset, and clears it once released.
 */
using UnityEngine;

public class SetWobblerIfHeld : MonoBehaviour
{
	private AddScreenShake shaker;

	private HoldableObject held;

	private void Start()
	{
		shaker = GetComponent<AddScreenShake>();
		held = GetComponent<HoldableObject>();
	}

	private void Update()
	{
		if ((bool)held && (bool)held.holder)
		{
			if (!shaker.wobbleShake)
			{
				shaker.wobbleShake = held.holder.GetComponentInChildren<WobbleShake>();
			}
		}
		else if ((bool)shaker.wobbleShake)
		{
			shaker.wobbleShake = null;
		}
	}
}
