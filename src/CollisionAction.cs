/*
 * Relays this object's collision enter and stay callbacks to delegates that can be assigned, so
 * other components can react to collisions here. Delegates that are not set are skipped.
 */
using System;
using UnityEngine;

public class CollisionAction : MonoBehaviour
{
	public Action<Collision> enterAction;

	public Action<Collision> stayAction;

	public void OnCollisionEnter(Collision collision)
	{
		if (this.enterAction != null)
		{
			this.enterAction(collision);
		}
	}

	public void OnCollisionStay(Collision collision)
	{
		if (this.stayAction != null)
		{
			this.stayAction(collision);
		}
	}
}
