/*
 * Lets a fast-moving rigidbody smash destructible trees. FixedUpdate keeps the body's velocity
 * from one and two physics steps back. On a hit faster than 10 against a destructible terrain
 * object, the body gets back the older velocity, and an effect and a falling copy of the tree are
 * spawned. The original tree is then hidden and reported to PropDestructionSyncer.
 */
using System;
using System.Collections;
using UnityEngine;

public class CollisionKillTree : MonoBehaviour
{
	private Rigidbody rig;

	public GameObject destrObj;

	private Vector3 lastVel;

	private Vector3 lastVel2;

	private Vector3 lastAngVel;

	private Vector3 lastAngVel2;

	private void Start()
	{
		this.rig = base.GetComponentInParent<Rigidbody>();
		// Collision messages arrive on the rigidbody's object, so a CollisionAction is added there
		// and routed back to Col.
		this.rig.gameObject.AddComponent<CollisionAction>().enterAction += this.Col;
	}

	private void Col(Collision col)
	{
		if (this.lastVel2.magnitude > 10f)
		{
			TerrainCollidable componentInParent = col.transform.GetComponentInParent<TerrainCollidable>();
			if (componentInParent && componentInParent.transform.GetComponent<DestructibleObject>())
			{
				// Restoring the earlier velocity lets the body carry on as if the tree had not
				// stopped it.
				this.rig.velocity = this.lastVel2;
				this.rig.angularVelocity = this.lastAngVel2;
				base.StartCoroutine(this.SetValues(this.lastVel, this.lastAngVel2));
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.destrObj, componentInParent.transform.position, Quaternion.identity);
				GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(componentInParent.gameObject);
				gameObject2.transform.position = componentInParent.transform.position;
				gameObject2.transform.rotation = componentInParent.transform.rotation;
				gameObject2.transform.SetParent(gameObject.transform);
				UnityEngine.Object.Destroy(gameObject2.GetComponent<TerrainCollidable>());
				gameObject2.gameObject.layer = 0;
				// Unity needs convex mesh colliders on a non-kinematic rigidbody, which is why the
				// loop below sets them.
				gameObject2.AddComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
				MeshCollider[] componentsInChildren = gameObject2.GetComponentsInChildren<MeshCollider>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					componentsInChildren[i].convex = true;
				}
				// The copy shrinks and is removed after 3 seconds.
				RemoveAfterSeconds removeAfterSeconds = gameObject2.AddComponent<RemoveAfterSeconds>();
				removeAfterSeconds.seconds = 3f;
				removeAfterSeconds.shrink = true;
				Material[] array = null;
				MeshRenderer componentInChildren = gameObject2.GetComponentInChildren<MeshRenderer>();
				if (componentInChildren)
				{
					array = componentInChildren.sharedMaterials;
				}
				ParticleSystem[] componentsInChildren2 = gameObject.GetComponentsInChildren<ParticleSystem>();
				for (int j = 0; j < componentsInChildren2.Length; j++)
				{
					// Particles are aimed along the impact direction and reuse the tree's
					// materials when it has a renderer.
					componentsInChildren2[j].transform.rotation = Quaternion.LookRotation(this.lastVel2);
					if (array != null)
					{
						componentsInChildren2[j].GetComponent<ParticleSystemRenderer>().sharedMaterial = array[UnityEngine.Random.Range(0, array.Length)];
					}
				}
				componentInParent.transform.gameObject.SetActive(false);
				PropDestructionSyncer.instance.HitTree(componentInParent.gameObject);
			}
		}
	}

	/// <summary>
	/// Reapplies the velocity over the next few frames and two physics steps, so the collision
	/// response in those steps does not undo it.
	/// </summary>
	private IEnumerator SetValues(Vector3 vel, Vector3 angVel)
	{
		yield return new WaitForSeconds(0f);
		this.rig.velocity = vel;
		this.rig.angularVelocity = angVel;
		yield return new WaitForSeconds(0f);
		this.rig.velocity = vel;
		this.rig.angularVelocity = angVel;
		yield return new WaitForSeconds(0f);
		this.rig.velocity = vel;
		this.rig.angularVelocity = angVel;
		yield return new WaitForFixedUpdate();
		this.rig.velocity = vel;
		this.rig.angularVelocity = angVel;
		yield return new WaitForFixedUpdate();
		this.rig.velocity = vel;
		this.rig.angularVelocity = angVel;
		yield break;
	}

	private void FixedUpdate()
	{
		this.lastVel2 = this.lastVel;
		this.lastVel = this.rig.velocity;
		this.lastAngVel2 = this.lastAngVel;
		this.lastAngVel = this.rig.angularVelocity;
	}
}
