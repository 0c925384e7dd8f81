/*
 * Each physics step places this object at the tracked transform plus five times its velocity, and
 * copies its rotation.
 */
using UnityEngine;

public class FollowTransformVelocity : MonoBehaviour {

    public TransformVelocity transformVelocty;
    // Use this for initialization
    void Start () {
		
	}

    void FixedUpdate()
    {
        transform.position = transformVelocty.transform.position + transformVelocty.velocity * 5f;
        transform.rotation = transformVelocty.transform.rotation;
    }
}
