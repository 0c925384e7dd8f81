/*
 * Fires every child Gun each frame, advancing their counters by the frame time first, and then
 * marks every ProjectileHit in the scene as locally owned.
 */
using System;
using UnityEngine;

public class DebugGun : MonoBehaviour
{
	private Gun[] gun;

	private void Start()
	{
		gun = GetComponentsInChildren<Gun>();
	}

	private void Update()
	{
		for (int i = 0; i < gun.Length; i++)
		{
			gun[i].counter += Time.deltaTime;
			gun[i].counter_Burst += Time.deltaTime;
			gun[i].Shoot(base.transform, false);
		}
		ProjectileHit[] array = UnityEngine.Object.FindObjectsOfType<ProjectileHit>();
		foreach (ProjectileHit projectileHit in array)
		{
			projectileHit.SetOwnership(hasControl: true);
		}
	}
}
