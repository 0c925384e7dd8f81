/*
 * Floats a balloon upward. Once Stick ties it through the joint to a body, it also lifts that body
 * and draws a line to the tie point. Stick must run before any force is applied, because it is
 * where the balloon's own rigidbody is fetched. Update only redraws the line, and FixedUpdate
 * applies the upward accelerations.
 */
using UnityEngine;

// When the balloon is stuck to a body with a StandingDataHandler, that handler's sinceGrounded
// is clamped between -10 and 0.25 every physics step.
public class Balloon : MonoBehaviour
{
    public float force;
    public float targetRigForce;

    private ConfigurableJoint joint;
    private StandingDataHandler standingData;
    private Rigidbody rig;
    private Rigidbody targetRig;
    private LineRenderer line;
    private Vector3 startPos;

    void Awake()
    {
        // Update uses line without a check, so a child LineRenderer is required.
        line = GetComponentInChildren<LineRenderer>();
    }
    public void Stick(Rigidbody hit)
    {
        rig = GetComponent<Rigidbody>();
        joint = GetComponent<ConfigurableJoint>();
        // With a null hit, only rig and joint are fetched, so the balloon floats free at 0.3 of
        // its force.
        if(hit)
        {
            joint.connectedBody = hit;
            standingData = hit.transform.root.GetComponent<StandingDataHandler>();
            targetRig = hit;
            // This is kept in the body's local space so the line's end follows the body as it
            // moves and turns.
            startPos = targetRig.transform.InverseTransformPoint(transform.position);
        }
    }
    void Update()
    {
        if (rig)
        {
            if(targetRig)
            {
                line.SetPosition(0, line.transform.position);
                line.SetPosition(1, targetRig.transform.TransformPoint(startPos));
            }
            else
            {
                line.SetPosition(0, line.transform.position);
                line.SetPosition(1, line.transform.position);
            }
        }
        else
        {
            line.SetPosition(0, line.transform.position);
            line.SetPosition(1, line.transform.position);
        }
    }
    void FixedUpdate()
    {
        if (standingData)
        {
            standingData.sinceGrounded = Mathf.Clamp(standingData.sinceGrounded, -10.0f, 0.25f);
        }
        if (rig)
        {
            float mult = 1f;
            if(targetRig)
            {
                // For example, a drag of 1 gives 0.5 and a drag of 3 gives 1.
                mult *= Mathf.Clamp(targetRig.drag * 0.5f, 0.5f, 1.0f);
                targetRig.AddForce(Vector3.up * targetRigForce * mult, ForceMode.Acceleration);
            }
            else
            {
                mult *= 0.3f;
            }
            rig.AddForce(Vector3.up * force * mult, ForceMode.Acceleration);
        }
    }
}
