/*
 * Stores the world and local rotation at Start in public fields.
 */
using UnityEngine;

public class StartRotation : MonoBehaviour {

	public Quaternion startRotation;
	public Quaternion startRotationLocal;
	void Start () {
		startRotation = transform.rotation;
		startRotationLocal = transform.localRotation;
	}
}
