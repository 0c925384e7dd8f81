/*
 * Each physics step applies torque that turns the up axis toward world up, harder the larger the
 * angle between them.
 */
using UnityEngine;

public class PDSOLookUp : MonoBehaviour
{
    Rigidbody rig;
    public float force;

    // Use this for initialization
    void Start()
    {
        rig = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (rig)
        {
            rig.AddTorque(Vector3.Cross(transform.up, Vector3.up) * Vector3.Angle(transform.up, Vector3.up) * force);
        }
    }

}
