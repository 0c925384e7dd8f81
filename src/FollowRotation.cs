/*
 * Copies target's world rotation onto this object every LateUpdate.
 */
using UnityEngine;

public class FollowRotation : MonoBehaviour {
    public Transform target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
        transform.rotation = target.rotation;
    }
}
