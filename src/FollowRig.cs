/*
 * Keeps this object fixed to target at the offset and orientation it had at Awake. These are
 * recorded in target's local space and reapplied each LateUpdate, so target must be set before
 * Awake.
 */
using UnityEngine;

public class FollowRig : MonoBehaviour
{
    public Transform target;

    Vector3 startRot;
    Vector3 startRotUp;

    Vector3 startPos;

    private void Awake()
    {
        startPos = target.InverseTransformPoint(transform.position);
        startRot = target.InverseTransformDirection(transform.forward);
        startRotUp = target.InverseTransformDirection(transform.up);
    }

    void LateUpdate()
    {
        transform.position = target.TransformPoint(startPos);
        transform.rotation = Quaternion.LookRotation(target.TransformDirection(startRot), target.TransformDirection(startRotUp));
    }
}
