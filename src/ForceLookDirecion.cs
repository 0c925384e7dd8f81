/*
 * Each physics step turns the rigidbody's up axis toward world up. The torque is the angle in
 * degrees times the cross product of the two up vectors times force, applied as an acceleration.
 */
using UnityEngine;

public class ForceLookDirecion : MonoBehaviour
{
    Rigidbody rig;
    public float force;
    
    void Start()
    {
        rig = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
       
            var v = (Vector3.Angle(transform.up, Vector3.up) * Vector3.Cross(transform.up, Vector3.up));

        rig.AddTorque(v * force, ForceMode.Acceleration);
        
    }
}
