/*
 * Jetpack thrust that builds up over calls to Use and fades out every physics step.
 */
using UnityEngine;

public class JetPack : MonoBehaviour
{
    private StandingDataHandler standingData;
    private Vector3 velocity;
    private Rigidbody rig;

    private void Start()
    {
        standingData = transform.root.GetComponent<StandingDataHandler>();
    }

    private void FixedUpdate()
    {
        if (rig)
        {
            // Each step lowers sinceGrounded by 0.3 times the upward velocity and keeps it within
            // 0.5..25; for example, velocity.y of 1 subtracts 0.3.
            standingData.sinceGrounded = Mathf.Clamp(standingData.sinceGrounded - velocity.y * 0.3f, 0.5f, 25f);
            rig.AddForce(velocity * 25f, ForceMode.Impulse);
        }
        // Vertical velocity keeps 93% and horizontal 95% per step, and this decay runs even before
        // any Use.
        velocity.y *= 0.93f;
        velocity.x *= 0.95f;
        velocity.z *= 0.95f;
    }

    public void Use(Rigidbody r, Vector3 dir)
    {
        rig = r;
        // Each call adds a full unit upward plus a fifth of dir.
        velocity += Vector3.up + dir * 0.2f;
    }
}
