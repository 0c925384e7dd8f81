/*
 * Detaches from its parent in Awake, then copies the former parent's position and rotation every
 * late update. Once that target is destroyed, it can fire hitEvent and remove itself after
 * destroyDelay seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnparentAndFollow : MonoBehaviour
{
	[HideInInspector]
	public Transform target;

	public bool leaveReference;

	public bool destroyAfterTargetObject;

	public float destroyDelay = 5f;

	public UnityEvent hitEvent;

	private void Awake()
	{
		// A parent is required here, since target.position is read at once.
		target = base.transform.parent;
		base.transform.position = target.position;
		base.transform.SetParent(null);
		if (leaveReference)
		{
			target.gameObject.AddComponent<PublicGameObject>().publicGameObject = base.gameObject;
		}
	}

	private void LateUpdate()
	{
		if ((bool)target)
		{
			base.transform.position = target.position;
			base.transform.rotation = target.rotation;
		}
		else if (destroyAfterTargetObject)
		{
			// Cleared first so the event and the removal happen only once after the target
			// disappears.
			destroyAfterTargetObject = false;
			hitEvent.Invoke();
			base.gameObject.AddComponent<RemoveAfterSeconds>().seconds = destroyDelay;
		}
	}
}
