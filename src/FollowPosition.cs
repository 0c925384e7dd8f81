/*
 * Follows target on the chosen axes. Each other axis is held at the world position of the starting
 * local position, so unfollowed axes still move with the parent.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour
{
    public Transform target;
    public bool x = true;
    public bool y = true;
    public bool z = true;

    Vector3 startPos;

    void Start()
    {
        startPos = transform.localPosition;
    }

    void LateUpdate()
    {
        transform.position = new Vector3(x? target.position.x: transform.parent.TransformPoint(startPos).x,
                                         y? target.position.y: transform.parent.TransformPoint(startPos).y,
                                     z? target.position.z: transform.parent.TransformPoint(startPos).z);
    }
}
