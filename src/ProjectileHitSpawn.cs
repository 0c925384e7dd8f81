/*
 * Serializable data for a projectile hit spawn: an object or ID, stacking, rotation mode and
 * hit-type flags.
 */
using System;
using UnityEngine;

[Serializable]
public class ProjectileHitSpawn
{
	public enum SpawnRotation
	{
		normal,
		forward,
		up,
		Identity
	}

	public GameObject effectObject;

	public int effectID = -1;

	public float stacking = 1f;

	public SpawnRotation spawnRotation;

	public bool any;

	public bool onPlayerHit;

	public bool onWaterHit;
}
