/*
 * Applies torques that turn a rigidbody part toward a goal direction while the animation state
 * matches a rig entry. Each ForceLookRig picks a local axis (forward or up) and a goal (world up
 * or the RotationTarget's forward). The torque scales with the angle in degrees, the cross product
 * of the two directions, the parent's strength and the rig's force.
 */
using UnityEngine;

[System.Serializable]
public class ForceLookRig
{
    /// <summary>
    /// Compared with AnimationHandler.animationState. Every matching entry adds its own torque, so
    /// entries with the same ID stack.
    /// </summary>
    public int animationID = -10;
    public float force;
    public enum TargetDir { Up, UnitForward}
    public TargetDir targetDir;
    public enum StartDir { Forward, Up }
    public StartDir startDir;
}

public class ForceLook : MonoBehaviour
{
    Rigidbody rig;
    AnimationHandler anim;
    public ForceLookRig[] lookRigs;
    RotationTarget target;
    Strength str;


    void Start()
    {
        rig = GetComponent<Rigidbody>();
        str = GetComponentInParent<Strength>();
        anim = GetComponentInParent<AnimationHandler>();
        target = transform.root.GetComponentInChildren<RotationTarget>();
    }

    void FixedUpdate()
    {
        for (int q = 0; q < lookRigs.Length; q++)
        {
            if (lookRigs[q].animationID == anim.animationState)
            {
                var from = rig.transform.forward;
                if (lookRigs[q].startDir == ForceLookRig.StartDir.Up)
                {
                    from = rig.transform.up;
                }
                var to = Vector3.up;
                if (lookRigs[q].targetDir == ForceLookRig.TargetDir.UnitForward)
                {
                    to = target.transform.forward;
                }

                // The cross product already carries the sine of the angle. At 90 degrees the
                // torque is 90 times strength times force about the perpendicular axis, and
                // aligned or opposite vectors give zero.
                rig.AddTorque(Vector3.Angle(from, to) * str.strength * Vector3.Cross(from, to) * lookRigs[q].force, ForceMode.Acceleration);
            }
        }
    }
}
