/*
 * Fires eventToCall each time the local player's torso covers another metersNeeded of new ground
 * along z past its farthest point. Moving back earns nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerZProgressEvent : MonoBehaviour
{
	public UnityEvent eventToCall;

	public float metersNeeded;

	private float currentBest = float.NegativeInfinity;

	private float currentCounter;

	private void Update()
	{
		float num = Player.localPlayer.Torso.transform.position.z - currentBest;
		if (num > 0f)
		{
			// The first frame only records the start, since its difference from negative infinity
			// is infinite.
			currentCounter += float.IsNegativeInfinity(currentBest) ? 0f : num;
			currentBest = Player.localPlayer.Torso.transform.position.z;
		}
		if (currentCounter > metersNeeded)
		{
			eventToCall.Invoke();
			currentCounter = 0f;
		}
	}
}
