/*
 * Pulls a Rigidbody toward a target on each physics step, with an acceleration that grows with the
 * gap. The pull is applied at a child ForcePosition if one exists, and otherwise at the body's own
 * origin.
 */
using UnityEngine;

public class ForceTowards : MonoBehaviour
{
    public Transform target;

    private Transform forcePoint;

    public float force;

    private Rigidbody rig;

    private void Start()
    {
        rig = GetComponent<Rigidbody>();
        ForcePosition componentInChildren = GetComponentInChildren<ForcePosition>();

        if (componentInChildren)
        {
            forcePoint = componentInChildren.transform;
        }
        else
        {
            forcePoint = transform;
        }
    }

    private void FixedUpdate()
    {
        Vector3 vec = target.position - forcePoint.position;
        // ForceMode.Acceleration ignores mass, so a gap of 2 units with force 5 gives 10 units/s²
        // along the gap.
        rig.AddForceAtPosition(vec * force, forcePoint.position, ForceMode.Acceleration);
    }
}
