/*
 * Each LateUpdate, turns the object to face its parent Rigidbody's velocity, but only above 2
 * units per second, so slower motion keeps the last facing.
 */
using UnityEngine;

public class LookAtVelocity : MonoBehaviour
{

    private Rigidbody rig;

    void Start ()
    {
        rig = GetComponentInParent<Rigidbody>();
    }

    void LateUpdate()
    {
        if (this.rig.velocity.magnitude > 2f)
        {
            transform.rotation = Quaternion.LookRotation(this.rig.velocity);
        }
    }
}
