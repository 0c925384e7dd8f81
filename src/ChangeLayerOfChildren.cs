/*
 * Go moves the GameObject of every collider under this object, this object included, to
 * targetLayer; objects without colliders keep their layer.
 */
using UnityEngine;

public class ChangeLayerOfChildren : MonoBehaviour {
	public int targetLayer;

	public void Go() {
		var colliders = GetComponentsInChildren<Collider>();
		for (int i = 0; i < colliders.Length; i++) {
			colliders[i].gameObject.layer = targetLayer;
		}
	}
}
