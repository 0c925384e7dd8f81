/*
 * Go pushes the chosen Rigidbody with a velocity change of force along a direction picked by
 * forceDirection.
 */
using UnityEngine;

public class AddForceEvent : MonoBehaviour
{
    public Rigidbody rig;

    public float force;

    public ForceDirection forceDirection;

    public enum ForceDirection
    {
        up,
        forward,
        currentVelocity,

    }

    public void Go()
    {

        Vector3 dir = Vector3.zero;

        if (forceDirection == ForceDirection.up)
        {
            dir = Vector3.up;
        }
        if (forceDirection == ForceDirection.forward)
        {
            dir = rig.transform.forward;
        }
        if (forceDirection == ForceDirection.currentVelocity)
        {
            // Along the current velocity, a body at rest normalises to zero and so gets no push.
            dir = rig.velocity.normalized;
        }


        // VelocityChange ignores mass, so force is the change in speed itself.
        rig.AddForce(dir * force, ForceMode.VelocityChange);
    }


}
