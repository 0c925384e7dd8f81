/*
 * Turns a ragdoll's hip, torso and head toward a RotationTarget child during managed fixed
 * updates. For each body, the target's sideways offset in that body's local space becomes a yaw
 * acceleration. That acceleration is scaled by strength and rotationTorque and can be clamped.
 * Nothing happens while the player is dead or simplified.
 */
using UnityEngine;

public class RotationHandler : ManagedFixedUpdateObject
{
    Transform rotationTarget;
    Rigidbody hip;
    Rigidbody torso;
    Rigidbody head;

    public bool useHip = true;
    public bool useTorso = true;
    public bool useHead = true;

    public float rotationTorque;
    public float clamp;

    InputHandler input;
    PlayerDeath death;
    [HideInInspector]
    public float hipCorrectionAmount;
    Strength str;
    Sitting sitting;
    Player player;

    protected override void Start()
    {
        player = GetComponent<Player>();
        death = GetComponent<PlayerDeath>();
        str = GetComponent<Strength>();
        sitting = GetComponent<Sitting>();
        rotationTarget = GetComponentInChildren<RotationTarget>().transform;
        hip = GetComponentInChildren<Hip>().GetComponent<Rigidbody>();
        torso = GetComponentInChildren<Torso>().GetComponent<Rigidbody>();
        head = GetComponentInChildren<Head>().GetComponent<Rigidbody>();
        input = GetComponent<InputHandler>();
        base.Start();
    }

    public override void ManagedFixedUpdate()
    {
        if (death.dead)
            return;
        if (player.isSimplified)
            return;

        // Local x is positive when the target lies to the body's right, which gives positive
        // torque about world up and turns the body clockwise, seen from above, toward the target.
        float headCorrectionAmount = head.transform.InverseTransformPoint(rotationTarget.position).x;
        float torsoCorrectionAmount = torso.transform.InverseTransformPoint(rotationTarget.position).x;
        // Kept in a public field so other code can read the hip's latest, possibly clamped,
        // offset.
        hipCorrectionAmount = hip.transform.InverseTransformPoint(rotationTarget.position).x;
        float str1 = str.strength;
        // A clamp of zero means no clamping; with a clamp of 0.5, an offset of 2 becomes 0.5.
        if (clamp != 0)
        {
            hipCorrectionAmount = Mathf.Clamp(hipCorrectionAmount, -clamp, clamp);
            headCorrectionAmount = Mathf.Clamp(headCorrectionAmount, -clamp, clamp);
            torsoCorrectionAmount = Mathf.Clamp(torsoCorrectionAmount, -clamp, clamp);
        }

        if (useHip)
            hip.AddTorque(Vector3.up * str1 * rotationTorque * hipCorrectionAmount, ForceMode.Acceleration);
        if (useTorso)
            torso.AddTorque(Vector3.up * str1 * rotationTorque * torsoCorrectionAmount, ForceMode.Acceleration);
        if (useHead)
            head.AddTorque(Vector3.up * str1 * rotationTorque * headCorrectionAmount, ForceMode.Acceleration);
    }
}
