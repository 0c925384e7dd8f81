/*
 * Moves a transform as a simple projectile without a Rigidbody. Start builds velocity from
 * startForce in local space plus startForceWorld. Update applies gravity, moves the transform and
 * turns it to face along velocity, and FixedUpdate multiplies velocity by drag.
 */
using UnityEngine;

public class MoveTransform : MonoBehaviour
{

    public Vector3 velocity = Vector3.zero;

    public Vector3 startForce;

    public Vector3 startForceWorld;

    public float gravity;

    public float scalingGravity;

    public AnimationCurve scalingGravityCurve;

    public float drag;

    private float counter;

    internal void MultiplyVel(float multiplier)
    {
        velocity *= multiplier;
        startForce *= multiplier;
        startForceWorld *= multiplier;
    }

    /// <summary>
    /// Start replaces velocity outright, so AddForce or AddForceForward calls made before it are
    /// lost. MultiplyVel still takes effect because it also scales the start forces.
    /// </summary>
    private void Start()
    {
        this.velocity = base.transform.TransformDirection(this.startForce);
        this.velocity += this.startForceWorld;
    }

    internal void AddForceForward(float v)
    {
        this.velocity += v * this.transform.forward;
    }

    private void Update()
    {
        // With scalingGravity above zero, gravity follows the curve evaluated at the seconds
        // elapsed in this mode; otherwise constant gravity is used.
        if (this.scalingGravity > 0f)
        {
            this.counter += Time.deltaTime;
            this.velocity += Time.deltaTime * Vector3.down * this.scalingGravityCurve.Evaluate(this.counter) * this.scalingGravity;
        }
        else
        {
            this.velocity += Time.deltaTime * Vector3.down * this.gravity;
        }
        this.transform.position += this.velocity * Time.deltaTime;
        this.transform.rotation = Quaternion.LookRotation(this.velocity);
    }

    private void FixedUpdate()
    {
        // Drag acts once per physics step: 0 disables it, 1 leaves speed unchanged, and 0.98
        // leaves about 36% of the speed after 50 steps.
        if (this.drag != 0)
        {
            this.velocity *= this.drag;
        }
    }

    internal void AddForce(Vector3 forceToAdd)
    {
        this.velocity += forceToAdd;
    }
}
