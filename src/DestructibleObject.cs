/*
 * In Start it subscribes TakeDmg to the inherited damageActionWithInfo delegate; the handler body
 * is empty, so damage routed there changes nothing in this class.
 */
using UnityEngine;

public class DestructibleObject : Damagable
{
	private void Start()
	{
		damageActionWithInfo += TakeDmg;
	}

	public void TakeDmg(Vector3 dmg, Vector3 point)
	{
	}
}
