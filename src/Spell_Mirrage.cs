/*
 * Creates decoy copies of the owning player's body that replay recorded movement animations.
 * DoEffect seeds the random generator from this object's position, picks a subset of moveAnims,
 * and calls Spawn for each pick. Spawn clones the owner's Body, strips its behaviours, joints and
 * rigidbodies, makes its colliders damageable, and starts PlayAnimation to pose its parts frame by
 * frame. When the replay ends, the clone is destroyed and the shared particle system plays at its
 * torso.
 */
using System.Collections;
using System.Collections.Generic;

using Landfall.Network;
using UnityEngine;

public class Spell_Mirrage : MonoBehaviour
{
	ParticleSystem part;
	public PlayerMoveAnimation[] moveAnims;
	PlayerMoveAnimation[] savedAnims;
	public GameObject poof;
	// Start is called before the first frame update
	void Start()
	{

	}

	public void DoEffect()
	{

		part = GetComponentInChildren<ParticleSystem>();
		// Each coordinate is truncated to an int before it is multiplied. For example, position
		// (3.7, 1.2, -2.9) gives 3*20 + 1*20 + (-2)*20 = 40, so casts from the same spot pick the
		// same animations.
		Random.InitState((int)transform.position.x * 20 + (int)transform.position.y * 20 + (int)transform.position.z * 20);
		List<PlayerMoveAnimation> anims = new List<PlayerMoveAnimation>();
		// Each pick multiplies the chance by 0.7, so the chances run 0.7, then 0.49, then 0.343; a
		// miss leaves the chance unchanged.
		float chance = 0.7f;
		for (int i = 0; i < moveAnims.Length; i++)
		{

			if (Random.value < chance)
			{
				anims.Add(moveAnims[i]);
				chance *= 0.7f;
			}
		}

		savedAnims = anims.ToArray();

		for (int i = 0; i < savedAnims.Length; i++)
		{
			Spawn(savedAnims[i]);
		}

	}

	void Spawn(PlayerMoveAnimation anim)
	{

		// The decoy is a clone of the owner's Body child, so it looks like the caster.
		var targetPlayer = Player.GetNetWorkOwner(gameObject).transform.Find("Body").gameObject;

		var spawned = Instantiate(targetPlayer);


		var weaponHandler = Player.GetNetWorkOwner(gameObject).GetComponent<WeaponHandler>();

		// The right-hand weapon is copied separately and placed under the clone's Rigidbodies.
		if (weaponHandler && weaponHandler.rightWeapon)
		{

			var weapon = Instantiate(weaponHandler.rightWeapon.gameObject, transform.position, Quaternion.identity);
			weapon.transform.SetParent(spawned.transform.Find("Rigidbodies"));
			weapon.name = "WeaponObject";
		}
		var scripts = spawned.GetComponentsInChildren<MonoBehaviour>();

		for (int i = 0; i < scripts.Length; i++)

		{

			// Destroys every behaviour except FollowRig. Destroy is deferred to the end of the
			// frame, unlike the DestroyImmediate calls below.
			if (scripts[i].GetType() != typeof(FollowRig))
				Destroy(scripts[i]);
		}



		// Joints require a Rigidbody, so they are removed before the loop that removes the
		// rigidbodies.
		foreach (ConfigurableJoint joints in spawned.GetComponentsInChildren<ConfigurableJoint>())
		{

			DestroyImmediate(joints);
		}

		SpawnObject spawner = spawned.AddComponent<SpawnObject>();
		spawner.objectToSpawn = poof;
		spawner.destroyThisObject = true;


		foreach (Rigidbody rigid in spawned.GetComponentsInChildren<Rigidbody>())
		{
			DestroyImmediate(rigid);
		}
		foreach (Collider col in spawned.GetComponentsInChildren<Collider>())
		{

			// Each collider gets 30 health; when any one runs out, it calls the spawner's
			// SpawnOnHipChild.
			Damagable damag = col.gameObject.AddComponent<Damagable>();
			damag.health = 30;
			damag.outOfLiveEvent = new UnityEngine.Events.UnityEvent();
			damag.outOfLiveEvent.AddListener(spawner.SpawnOnHipChild);

		}

		foreach (Renderer rend in spawned.GetComponentsInChildren<Renderer>())
		{

			// Moves every renderer's object to layer 0, the Default layer.
			rend.gameObject.layer = 0;

		}


		var g = spawned.GetComponentsInChildren<Gear>();
		// Places the root 0.9 units above this object, then shifts it back by the hip's local
		// offset so that the hip, not the root, ends up near that point.
		spawned.transform.position = transform.position + Vector3.up * 0.9f;

		var addPos = spawned.transform.Find("Rigidbodies/Hip").localPosition;

		spawned.transform.position -= addPos;
		StartCoroutine(PlayAnimation(spawned.transform.Find("Rigidbodies"), anim));
	}

	IEnumerator PlayAnimation(Transform targetTransform, PlayerMoveAnimation anim)
	{
		// Recorded positions are offset by the first animated object's starting world position, so
		// the replay happens where the clone stands.
		Vector3 relativePos = (targetTransform.Find(anim.animationObjects[0].transformPath).position);

		int animFrames = 0;
		while (animFrames < anim.frames)
		{
			for (int i = 0; i < anim.animationObjects.Count; i++)
			{
				// Damage can destroy the clone mid-replay, so each step checks that it still
				// exists.
				if (targetTransform == null) break;

				var foundObject = targetTransform.Find(anim.animationObjects[i].transformPath);
				if (foundObject)
				{

					foundObject.position = anim.animationObjects[i].positions[animFrames] + relativePos;
					foundObject.rotation = anim.animationObjects[i].rotations[animFrames];
				}

			}


			animFrames += 1;
			// Plays one recorded frame per frameInterval seconds; for example, 30 frames at 0.05
			// last about 1.5 seconds.
			yield return new WaitForSeconds(anim.frameInterval);
		}

		if (targetTransform != null)
		{
			// part comes from DoEffect and is shared, so all decoys from one cast move and replay
			// the same particle system.
			part.transform.position = targetTransform.Find("Torso").position;
			Destroy(targetTransform.root.gameObject);
			part.Play();
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
