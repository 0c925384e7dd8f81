/*
 * Hovers a Car by raycasting down from each wheel point every physics step. On a hit, the hover
 * curve, evaluated at the hit distance, scales three things: a roll torque from steering, an
 * upward impulse at the wheel, and damping of the rigidbody's velocity along its up axis. It also
 * reports grounding to the Wheel. A miss applies nothing.
 */
using UnityEngine;

public class HoverRaycaster : MonoBehaviour
{
    public float lean = 0.6f;
    public float troqueLean = 0.6f;
    public bool active = true;
    public bool rightWheel = true;
    public float offsetY = 0f;
    private bool hasPlayedGroundSound = false;
    private Car car;
    private Wheel wheel;
    public LayerMask hoverMask;
    public AnimationCurve hoverCurve;
    public float hoverForce;
    public float hoverDrag;

    private void Start()
    {
        this.wheel = base.GetComponent<Wheel>();
        this.car = this.transform.root.GetComponentInChildren<Car>();
    }

    private void FixedUpdate()
    {
        if (this.car != null)
        {
            if (this.active)
            {
                this.DoRaycasts();
            }
        }
    }

    private void DoRaycasts()
    {
        if (this.car != null && !this.car.enabled)
        {
            return;
        }
        RaycastHit raycastHit = this.RayCastGround(base.transform.position);
        if (raycastHit.transform)
        {
            // When steering away from this wheel's side, the distance is scaled by lean before the
            // force curve is sampled, e.g. a hit at 2 with lean 0.6 samples 1.2.
            float num = 1f;
            if (this.car.input.inputDirection.x < 0f && this.rightWheel)
            {
                num = this.lean;
            }
            if (this.car.input.inputDirection.x > 0f && !this.rightWheel)
            {
                num = this.lean;
            }
            // Applied once per wheel instance, so the total roll torque grows with the number of
            // hovering wheels.
            this.car.mainRig.AddTorque(this.car.mainRig.transform.forward * this.hoverCurve.Evaluate(raycastHit.distance) * this.car.input.inputDirection.x * this.troqueLean, ForceMode.Impulse);
            Vector3 up = this.car.mainRig.transform.up;
            // Average of the car's up and world up, scaled by 0.7 but not normalised: its length
            // is 1.4 when upright.
            Vector3 vector = (this.car.mainRig.transform.up + Vector3.up) * 0.7f;
            this.car.mainRig.AddForceAtPosition(vector * this.hoverForce * this.hoverCurve.Evaluate(raycastHit.distance * num), base.transform.position + base.transform.up * this.offsetY, ForceMode.Impulse);
            Vector3 vector2 = Vector3.ProjectOnPlane(this.car.mainRig.velocity, up);
            Vector3 vector3 = this.car.mainRig.velocity - vector2;
            // Only the velocity along the car's up is damped, e.g. hoverDrag 10, step 0.02 and
            // curve 1 remove 20% each step.
            vector3 -= vector3 * this.hoverDrag * Time.fixedDeltaTime * this.hoverCurve.Evaluate(raycastHit.distance);
            this.car.mainRig.velocity = vector2 + vector3;
            if (this.wheel && this.hoverCurve.Evaluate(raycastHit.distance) > 0f)
            {
                this.wheel.sinceGrounded = 0f;
            }
            if (this.wheel)
            {
                this.wheel.groundAmount = this.hoverCurve.Evaluate(raycastHit.distance);
            }
        }
    }

    private RaycastHit RayCastGround(Vector3 pos)
    {
        pos += base.transform.up * this.offsetY;
        RaycastHit result;
        // A missed cast leaves result at its default, whose null transform makes DoRaycasts skip.
        Physics.Raycast(new Ray(pos, -base.transform.up), out result, 15f, this.hoverMask);
        return result;
    }
}
