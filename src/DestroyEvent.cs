/*
 * Invokes destroyEvent from OnDestroy, so its listeners run whenever this object is destroyed,
 * scene unloads included.
 */
using UnityEngine;
using UnityEngine.Events;

public class DestroyEvent : MonoBehaviour
{
	public UnityEvent destroyEvent;

	private void OnDestroy()
	{
		destroyEvent.Invoke();
	}
}
