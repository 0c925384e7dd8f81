/*
 * Each LateUpdate copies the target's local Euler angles onto this object's local rotation axis by
 * axis; a disabled axis keeps this object's own angle.
 */
using UnityEngine;

public class FollowLocalRotation : MonoBehaviour {
    public Transform target;
    public bool x = true;
    public bool y = true;
    public bool z = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
        transform.localRotation = Quaternion.Euler(new Vector3(x ? target.localEulerAngles.x : transform.localEulerAngles.x, y ? target.localEulerAngles.y : transform.localEulerAngles.y, z ? target.localEulerAngles.z : transform.localEulerAngles.z));
    }
}
