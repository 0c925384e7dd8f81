/*
 * Each LateUpdate places this object at target plus offset. The offset is in world axes, times the
 * root's x scale when scale is set, or in target's local space when local is set.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour {

    public Transform target;
    public Vector3 offset;
    public bool scale;
    public bool local;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        if (!local)
        {
            transform.position = target.position + offset * (scale ? transform.root.localScale.x : 1);
        }
        else
        {
            transform.position = target.TransformPoint(offset);
        }
    }

}
