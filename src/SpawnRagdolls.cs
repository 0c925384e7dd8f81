/*
 * In the editor, left and right clicks spawn an enemy or a friend prefab at spawnPos. SpawnPlayer
 * gives every rigidbody of the spawned copy the torso's current velocity plus a random offset of
 * up to one unit per second.
 */
using UnityEngine;

public class SpawnRagdolls : MonoBehaviour
{
	Rigidbody torso;
	public GameObject enemy;
	public GameObject friend;
	public Transform spawnPos;
	// Start is called before the first frame update
	void Start()
	{
		// SpawnPlayer reads this torso's velocity.
		torso = GetComponentInChildren<Torso>().GetComponent<Rigidbody>();
	}

	// Update is called once per frame
	void Update()
	{
		if (Application.isEditor)
		{

			if (Input.GetKeyDown(KeyCode.Mouse0)) SpawnPlayer(false);

			if (Input.GetKeyDown(KeyCode.Mouse1)) SpawnPlayer(true);



		}
	}
	public void SpawnPlayer(bool isFriend)
	{


		GameObject g = gameObject;
		if (isFriend)
			g = Instantiate(friend, spawnPos.transform.position, spawnPos.transform.rotation);

		else
			g = Instantiate(enemy, spawnPos.transform.position, spawnPos.transform.rotation);


		var rigids = g.GetComponentsInChildren<Rigidbody>();

		for (int i = 0; i < rigids.Length; i++)
		{
			rigids[i].velocity = torso.velocity + Random.insideUnitSphere * 1;
		}




	}
}
