/*
 * Makes a camera sway inside a vehicle. Each frame the rig's change in velocity pushes the camera
 * the opposite way, and friction bleeds that motion off. A pull that grows with squared distance
 * draws it back to its starting local position, and rotation eases toward the rig's.
 */
using UnityEngine;

public class FPSCarCam : MonoBehaviour
{
    public Rigidbody rig;

    Vector3 cameraVelocity;
    Vector3 lastRigVelocity;

    Vector3 startPos;
    public float movementAmount = 1;
    public float returnAmount = 1;
    public float friction = 0.9f;
    WobbleShake shake;
    
    // Use this for initialization
    void Start ()
    {
        startPos = transform.localPosition;
        shake = transform.root.GetComponentInChildren<WobbleShake>();
    }
    
    void Update ()
    {
        var rigAcceleration = rig.velocity - lastRigVelocity;
        cameraVelocity -= rigAcceleration;
        cameraVelocity -= cameraVelocity * Time.deltaTime * friction;

        var returnDirection = transform.parent.TransformPoint(startPos) - transform.position;
        // With squared distance, 0.2 units away pulls four times harder than 0.1.
        cameraVelocity += returnDirection.normalized * Mathf.Pow(returnDirection.magnitude, 2) * Time.deltaTime * returnAmount;

        transform.position += cameraVelocity * Time.deltaTime * movementAmount;

        transform.rotation = Quaternion.Lerp(transform.rotation, rig.rotation, 10 * Time.deltaTime);

        lastRigVelocity = rig.velocity;
    }

    private void FixedUpdate()
    {
        
    }
}
