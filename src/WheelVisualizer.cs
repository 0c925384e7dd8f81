/*
 * Animates a wheel model: it eases the steering yaw toward the player's horizontal input and spins
 * the first child by the forward speed of the parent rigidbody.
 */
using UnityEngine;

public class WheelVisualizer : MonoBehaviour
{
    public float turnAmount = 1f;

    Rigidbody rig;
    public float spinAmount;
    float turn;
    GenericInputHandler input;

    void Start()
    {
        rig = GetComponentInParent<Rigidbody>();
        input = GetComponentInParent<GenericInputHandler>();
    }

    float inputVelocity;

    // Update is called once per frame
    void Update()
    {
        if (rig.isKinematic) return;

        // Eases about 5 per second toward input x. A full input of 1 ends at 20 × turnAmount
        // degrees of yaw.
        turn = Mathf.Lerp(turn, input.inputDirection.x, Time.deltaTime * 5f);
        // Keeps the current pitch and zeroes roll, so only the yaw comes from steering.
        transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, turn * 20f * turnAmount, 0f);
        // Uses speed along the body's local z, so reversing spins the wheel backwards.
        transform.GetChild(0).Rotate(Vector3.right * spinAmount * Time.deltaTime * rig.transform.InverseTransformDirection(rig.velocity).z, Space.Self);
    }
}
