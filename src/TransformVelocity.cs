/*
 * Records the position change over each physics step rather than per second: moving 0.1 units
 * during one step gives a velocity of length 0.1.
 */
using UnityEngine;

public class TransformVelocity : MonoBehaviour
{
    public Vector3 velocity;
    Vector3 lastPosition;

    void Start()
    {
        lastPosition = transform.position;
    }

    void FixedUpdate()
    {
        velocity = transform.position - lastPosition;
        lastPosition = transform.position;
    }
}
