/*
 * Turns this object to face target in LateUpdate, which runs after every Update in the frame.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
	private void Start()
	{
	}

	private void LateUpdate()
	{
		base.transform.LookAt(this.target);
	}

	public Transform target;
}
