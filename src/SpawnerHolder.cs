/*
 * Holds a reference to a spawner transform.
 */
using UnityEngine;

public class SpawnerHolder : MonoBehaviour {
	public Transform spawner;
}
