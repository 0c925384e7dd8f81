/*
 * While a driver is seated, pushes the parent rigidbody upward at this point, by an amount that
 * forceCurve gives for the distance to the ground below.
 */
using UnityEngine;

public class RaycastHover : MonoBehaviour
{
    Car car;
    public AnimationCurve forceCurve;
    public float forceMultiplier = 1f;
    Rigidbody rig;
    public LayerMask mask;
    public float height;
    float heightThisFrame = 0;
    void Start()
    {
                rig = GetComponentInParent<Rigidbody>();
        car = GetComponentInParent<Car>();
    }
    void FixedUpdate()
    {
        if (!car.driverSeat.occupant) {
            return;
        }
        Ray ray = new Ray(transform.position + Vector3.up * 2, Vector3.down);
        // 1000 remains when nothing is within the ray's range.
        height = 1000;
        // The time of the last curve key sets the ray length, so only distances the curve covers
        // can produce force.
        heightThisFrame = forceCurve.keys[forceCurve.keys.Length - 1].time;
        RaycastHit hit;
        Physics.Raycast(ray, out hit, forceCurve.keys[forceCurve.keys.Length - 1].time, mask);
        if (hit.transform)
        {
            height = hit.distance;
            // VelocityChange ignores mass: a curve value of 0.3 adds 0.3 × forceMultiplier upward
            // velocity at this point on each physics step.
            rig.AddForceAtPosition(Vector3.up * forceCurve.Evaluate(height) * forceMultiplier, transform.position, ForceMode.VelocityChange);
            // Each frame with a hit trims vertical velocity by 0.5% to damp bobbing.
            rig.velocity = new Vector3(rig.velocity.x, rig.velocity.y * .995f, rig.velocity.z);
        }
    }
}
