/*
 * Each LateUpdate sweeps from last frame's position to the current one and passes what it strikes
 * to ProjectileHit, so movement between frames is tested. A sphere of radius 0.025 plus
 * extraRadius is tried first and counts only when it strikes a rigidbody. Otherwise a thin ray
 * catches static geometry. Hits on the spawner's root are skipped.
 */
using UnityEngine;

public class RaycastTrail : MonoBehaviour
{
	private void Start()
	{
		this.projectileHit = base.GetComponent<ProjectileHit>();
		this.spawnerHolder = base.GetComponent<SpawnerHolder>();
		this.lastPosition = base.transform.position;
		this.holdable = base.GetComponent<SpawnerHolder>();
		this.rayRadius = 0.025f + this.extraRadius;
	}

	private void LateUpdate()
	{
		Vector3 vector = base.transform.position - this.lastPosition;
		Ray ray = new Ray(this.lastPosition, vector);
		this.hitSomething = false;
		RaycastHit raycastHit;
		Physics.SphereCast(ray, this.rayRadius, out raycastHit, Vector3.Distance(base.transform.position, this.lastPosition), this.mask);
		if (raycastHit.collider && raycastHit.rigidbody && (!this.holdable || !this.holdable.spawner || this.holdable.spawner != raycastHit.transform.root))
		{
			this.projectileHit.Hit(raycastHit);
			this.hitSomething = true;
		}
		if (!this.hitSomething)
		{
			Physics.Raycast(ray, out raycastHit, Vector3.Distance(base.transform.position, this.lastPosition), this.mask);
			if (raycastHit.collider && (!this.holdable || !this.holdable.spawner || this.holdable.spawner != raycastHit.transform.root))
			{
				this.projectileHit.Hit(raycastHit);
			}
		}
		// Updating the start point after the casts makes each sweep cover exactly one frame's
		// travel.
		this.lastPosition = base.transform.position;
	}

	private ProjectileHit projectileHit;

	private Vector3 lastPosition;

	private SpawnerHolder spawnerHolder;

	private SpawnerHolder holdable;

	public LayerMask mask;

	private float rayRadius;

	public float extraRadius;

	private bool hitSomething;
}
