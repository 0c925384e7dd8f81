/*
 * Catches everything a moving projectile passed through since the previous frame by casting along
 * the segment from its last position to its current one. It reports the hits nearest-first to
 * ProjectileHit and halves the damage after each reported hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaycastAllTrail : MonoBehaviour {
	ProjectileHit projectileHit;
	Vector3 lastPosition;
	SpawnerHolder spawnerHolder;
	SpawnerHolder holdable;
	public LayerMask mask;
	void Start () {
		projectileHit = GetComponent<ProjectileHit>();
		spawnerHolder = GetComponent<SpawnerHolder>();
		lastPosition = transform.position;
		holdable = GetComponent<SpawnerHolder>();
	}
	void LateUpdate () {
		var trailVector = transform.position - lastPosition;
		var hits = Physics.RaycastAll(new Ray(lastPosition, trailVector), Vector3.Distance(transform.position, lastPosition), mask);
		List<RaycastHit> hitsSorted = new List<RaycastHit>();
		for (int i = 0; i < hits.Length; i++)
		{
			hitsSorted.Add(hits[i]);
		}
		// RaycastAll gives hits in no set order, so they are sorted by distance from the segment
		// start. For example, with damage 40, the first Hit call sees 40 and the second sees 20.
		hitsSorted.Sort((hit1, hit2) => Vector3.Distance(hit1.point, lastPosition).CompareTo(Vector3.Distance(hit2.point, lastPosition)));
		hits = hitsSorted.ToArray();
		for (int i = 0;i < hits.Length;i++) {
			if (hits[i].collider) {
				// Hits whose root is the holder's spawner are logged and skipped. With no
				// SpawnerHolder or no spawner set, every hit counts.
				if (!holdable || !holdable.spawner || holdable.spawner != hits[i].transform.root)
				{
					projectileHit.Hit(hits[i]);
					projectileHit.damage *= 0.5f;
				}
				else
				{
					Debug.LogError(transform.name + "hit itself. This should never happen. Contanct your closest Bob");
				}
			}
		}
		// Set after casting, so the next frame's segment starts where this one ended.
		lastPosition = transform.position;
	}
}
