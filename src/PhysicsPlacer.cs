/*
 * Exposes the house physics spawn flag through a static instance set in Awake, so the last one
 * awakened is the one held.
 */
using UnityEngine;

public class PhysicsPlacer : MonoBehaviour
{
	private void Awake()
	{
		PhysicsPlacer.instance = this;
	}

	public bool allowHousePhysicsSpawn = true;

	public static PhysicsPlacer instance;
}
