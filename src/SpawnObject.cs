/*
 * Spawn picks a position and a facing, plays an optional particle effect, and instantiates the
 * prefab. The spawned object receives the NetworkOwner of a parent or of the holding player's
 * root. The spawner can then destroy itself.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour {

	public GameObject objectToSpawn;
	public bool destroyThisObject;

	public enum SpawnRotaiton {
		Identity,
		Inherit,
		TrejectoryCollisionNormal,
		HoldingPlayerLookRot
	}

	public SpawnRotaiton spawnRotaiton;
	public Transform spawnPosition;
	/// <summary>
	/// An effectID of -1 plays no particle effect.
	/// </summary>
	public int effectID = -1;
	Vector3 startForward;
	public bool useStartForwardForUp;
	HoldableObject holdableObject;

	// Use this for initialization
	void Start () {
		holdableObject = GetComponentInParent<HoldableObject>();
		if (useStartForwardForUp) {
			// startForward becomes the up hint for the spawned object's LookRotation.
			startForward = transform.forward;
		} else {
			startForward = Vector3.up;
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public void Spawn() {
		var spawnPos = transform.position;
		if (spawnPosition) {
			spawnPos = spawnPosition.position;
		}
		// Inherit keeps this transform's forward vector.
		var spawnRot = transform.forward;
		if (spawnRotaiton == SpawnRotaiton.Identity) {
			spawnRot = Vector3.up;
		}

		if (spawnRotaiton == SpawnRotaiton.TrejectoryCollisionNormal) {
			spawnRot = GetComponent<TrejectoryCalculator>().firstCollisionNormal;
		}
		if (spawnRotaiton == SpawnRotaiton.HoldingPlayerLookRot){
			spawnRot = GetComponent<HoldableObject>().m_player.m_playerCamera.transform.forward;
		}
		Spawn(spawnPos, spawnRot);
	}

	void Spawn(Vector3 spawnPos, Vector3 spawnRot) {
		if (effectID != -1) {
			ParticlePlayer.PlayEffect(effectID, spawnPos, spawnRot, GetComponent<NetworkOwner>());
		}
		if (objectToSpawn) {
			NetworkOwner owner = GetComponentInParent<NetworkOwner>();
			GameObject spawnedObject = Instantiate(objectToSpawn, spawnPos, Quaternion.LookRotation(spawnRot, startForward));
			// Without an owner in the parents, the owner is taken from the root of the player
			// holding this object.
			if (!owner && holdableObject && holdableObject.m_player){
				owner = holdableObject.m_player.transform.root.GetComponent<NetworkOwner>();
			}
			if (owner){
				spawnedObject.transform.GetOrAddComponent<NetworkOwner>().Init(owner);
			}
		}

		if (destroyThisObject) {
			Destroy(gameObject);
		}
	}

	internal void SpawnOnHipChild() {
		// Needs a child at the path Rigidbodies/Hip.
		var hip = transform.Find("Rigidbodies/Hip");
		Spawn(hip.position, Vector3.up);
	}
}
