/*
 * On Awake, sets the global quality shadow distance to this component's value.
 */
using UnityEngine;

public class ShadowDistance : MonoBehaviour {

	public float shadowDistance = 2000;

	void Awake () {

		QualitySettings.shadowDistance = shadowDistance;
	}
}
