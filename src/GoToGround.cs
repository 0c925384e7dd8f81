/*
 * Drops an object onto the ground below it. It first lifts the object by upAmount and can tilt it
 * toward the ground's surface normal. It then casts a ray straight down from each child
 * NeedGroundPoint and lowers the object by the longest downward hit distance.
 */
using UnityEngine;

public class GoToGround : MonoBehaviour
{
    public float upAmount = 500;
    public float lerpToNormalAmount;
    public LayerMask mask;

    public void DoGoToGround()
    {
        transform.position += Vector3.up * upAmount;
        float num = 0f;
        // A zero amount skips the tilt; 1 aligns fully with the surface normal, and values in
        // between blend with the level orientation.
        if (lerpToNormalAmount != 0f)
        {
            RaycastHit hitInfo = default(RaycastHit);
            if (Physics.Raycast(new Ray(transform.position, -Vector3.up), out hitInfo, 5000f, mask))
            {
                Vector3 upwards = -Vector3.Cross(hitInfo.normal, transform.right);
                Vector3 upwards2 = -Vector3.Cross(Vector3.up, transform.right);
                transform.rotation = Quaternion.Lerp(Quaternion.LookRotation(upwards2, Vector3.up), Quaternion.LookRotation(upwards, hitInfo.normal), lerpToNormalAmount);
            }
        }
        NeedGroundPoint[] componentsInChildren = GetComponentsInChildren<NeedGroundPoint>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            Ray ray = new Ray(componentsInChildren[i].transform.position, -Vector3.up);
            RaycastHit hitInfo = default(RaycastHit);
            if (Physics.Raycast(ray, out hitInfo, 5000f, mask))
            {
                float num2 = Vector3.Distance(hitInfo.point, componentsInChildren[i].transform.position);
                // Taking the longest distance brings every point that hit to the surface or below
                // it. With hits at 498 and 503, the object drops 503, which leaves the first point
                // 5 units below the surface.
                if (num2 > num && hitInfo.point.y < componentsInChildren[i].transform.position.y)
                {
                    num = num2;
                }
            }
        }
        // With no child hits, the object drops only 10 units, even though it was lifted by
        // upAmount.
        if (num == 0f)
        {
            transform.position -= Vector3.up * 10f;
        }
        else
        {
            transform.position += Vector3.down * num;
        }
    }
}
