using UnityEngine;

public class SpawnRandomObject : MonoBehaviour {
	public GameObject[] objects;
	// Use this for initialization
	void Start () {
		Instantiate(objects[Random.Range(0, objects.Length)], transform.position, Quaternion.identity);
	}

	// Update is called once per frame
	void Update () {

	}
}
