/*
 * While its CollisionChecker parts have been grounded within 0.3 seconds, damps every rigidbody
 * under the root and torques this one upright. closeToGround is the grounded fraction: 2 of 4
 * gives 0.5. That fraction scales the drag damping and the upright torque, which grows with the
 * tilt angle.
 */
using UnityEngine;

public class DoggoMovement : MonoBehaviour
{
	void Start ()
    {
        move = transform.root.GetComponent<MovementHandler>();
        rigs = transform.root.GetComponentsInChildren<Rigidbody>();
        checkers = transform.root.GetComponentsInChildren<CollisionChecker>();
        rig = GetComponent<Rigidbody>();
	}
	
    CollisionChecker[] checkers;
    Rigidbody rig;
    Rigidbody[] rigs;
    public float drag = 0.1f;
    MovementHandler move;
	private void FixedUpdate()
	{
	    var closeToGround = 0f;
	    for (int i = 0; i < checkers.Length; i++)
	    {
	        if (checkers[i].sinceGrounded < 0.3f)
	        {
	            closeToGround += 1f / checkers.Length;
	        }
	    }
        foreach (var rigI in rigs)
	    {
            rigI.velocity = rigI.velocity * (1f - drag * closeToGround);
            rigI.angularVelocity = rigI.angularVelocity * (1f - drag * closeToGround);
	    }

	    rig.AddTorque((Vector3.Angle(transform.up, Vector3.up) * Vector3.Cross(transform.up, Vector3.up) * 50f) * closeToGround, ForceMode.Acceleration);
    }
}
