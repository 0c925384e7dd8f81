/*
 * A component whose Start and Update methods contain no code.
 */
using UnityEngine;

public class SpinVelocity : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		

	}
}
