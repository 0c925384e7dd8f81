/*
 * Each physics step, accelerates the parent Rigidbody at this point toward target, in proportion
 * to the offset and with no damping; for example, force 10 at 0.5 units away gives 5 units/s².
 */
using UnityEngine;

public class MoveRig : MonoBehaviour
{
    private Rigidbody rig;

    public float force;

    public Transform target;

    private void Start()
    {
        this.rig = GetComponentInParent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        this.rig.AddForceAtPosition(this.force * (this.target.position - base.transform.position), base.transform.position, ForceMode.Acceleration);
    }
}
