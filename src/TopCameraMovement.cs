/*
 * Flies a camera that always faces straight down. Update adds input to a velocity, doubled while
 * shift is held, and moves by that velocity times 150 and movementMultiplier. FixedUpdate
 * multiplies the velocity by drag each physics step, so motion coasts to a stop.
 */
using UnityEngine;

public class TopCameraMovement : MonoBehaviour
{
    private Vector3 velocity;

    public float movementMultiplier = 1.0f;

    public float drag = 0.85f;

    GenericInputHandler inputHandler;

    void Start()
    {
        inputHandler = GetComponent<GenericInputHandler>();
    }
    void Update()
    {
        transform.rotation = Quaternion.LookRotation(Vector3.down);

        Vector3 dir = inputHandler.inputDirection;

        if (inputHandler.shift == true)
            dir *= 2.0f;

        Vector3 vel = Vector3.forward * dir.z + Vector3.right * dir.x + Vector3.up * dir.y;

        velocity += vel * Time.deltaTime;

        transform.position += velocity * Time.deltaTime * movementMultiplier * 150.0f;
    }

    private void FixedUpdate()
    {
        velocity *= drag;
    }
}
