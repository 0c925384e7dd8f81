/*
 * Acts as a plane at this object's local z of zero, facing forward, that sibling WAOBJ parts
 * should not pass behind. FixedUpdate damps any part behind the plane and pushes it forward in
 * proportion to its depth. LateUpdate looks at parts behind the plane that are still moving
 * backward. hardStop removes the backward velocity and snaps the part onto the plane, and bounce
 * reflects that velocity scaled by bounce. Velocities are converted between the parent's space and
 * world space because WAOBJ keeps them in parent space.
 */
using UnityEngine;

public class WAStop : MonoBehaviour
{
    public float spring;
    public float drag;
    public float bounce;
    public bool hardStop;
    WAOBJ[] waobj;

    private bool RemoveSelfIfPickup()
    {
        HoldableObject h = GetComponentInParent<HoldableObject>();
        if (Player.localPlayer && !h.isHeld)
        {
            DestroyImmediate(this);
            return true;
        }
        return false;
    }

    void Start ()
    {
        if (RemoveSelfIfPickup()) return;
        waobj = transform.parent.GetComponentsInChildren<WAOBJ>();
	}
	
	void FixedUpdate ()
    {
		for (int i = 0; i < waobj.Length; i++)
        {
            Vector3 pos = transform.InverseTransformPoint(waobj[i].transform.position);
            if (pos.z < 0)
            {
                if (drag != 0)
                {
                    waobj[i].velocity *= drag;
                }
                if (spring != 0)
                {
                    float dist = Mathf.Abs(pos.z);
                    // The push grows with depth: at depth 0.05 and spring 2 it adds 0.1 along
                    // forward.
                    waobj[i].velocity += spring * dist * transform.parent.InverseTransformDirection(transform.forward);
                }
            }
        }
	}

    void LateUpdate()
    {
        for (int i = 0; i < waobj.Length; i++)
        {
            Vector3 pos = transform.InverseTransformPoint(waobj[i].transform.position);
            if (pos.z < 0)
            {
                Vector3 v = transform.parent.TransformDirection(waobj[i].velocity);
                // More than 90 degrees from forward means the part is still heading further behind
                // the plane.
                if (Vector3.Angle(v, transform.forward) > 90)
                {
                    if (hardStop)
                    {
                        v = Vector3.ProjectOnPlane(v, transform.forward);
                        pos.z = 0;
                        waobj[i].transform.position = transform.TransformPoint(pos);
                        // Stop resets WAOBJ's interpolation states so Update does not draw the
                        // part back to where it was before the snap.
                        waobj[i].Stop(transform.parent.InverseTransformPoint(waobj[i].transform.position));
                    }
                    if (bounce != 0)
                    {
                        v = Vector3.Reflect(v, transform.forward);
                        v *= bounce;
                        pos.z = 0;
                        waobj[i].transform.position = transform.TransformPoint(pos);
                        waobj[i].Stop(transform.parent.InverseTransformPoint(waobj[i].transform.position));
                    }
                }
                // The adjusted velocity goes back in the parent's local space that WAOBJ
                // integrates in.
                waobj[i].velocity = transform.parent.InverseTransformDirection(v);
            }
        }
    }
}
