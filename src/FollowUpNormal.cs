/*
 * Eases toward looking at target, using target's up as the up direction. With no target, it slowly
 * turns its up toward the sibling Raycast's normal, blended with world up. Forward stays
 * perpendicular to the parent's right.
 */
using UnityEngine;

public class FollowUpNormal : MonoBehaviour
{
    private Raycast ray;
    public Transform target;

    void Start()
    {
        ray = transform.parent.GetComponentInChildren<Raycast>();
    }

    void Update()
    {
        if(target)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position, target.up), Time.deltaTime * 4f);
        }
        else
        {
            // World up is weighted twice. For example, a normal of (1, 0, 0) gives an up of about
            // (0.45, 0.89, 0).
            var up = (ray.normal + Vector3.up * 2f).normalized;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Vector3.Cross(transform.parent.right, up), up), Time.deltaTime * 1f);
        }
    }
}
