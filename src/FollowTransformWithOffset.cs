/*
 * Holds this object at a world offset from a Pickup and destroys itself once that Pickup is gone.
 * It checks in LateUpdate and again before rendering.
 */
using UnityEngine;

public class FollowTransformWithOffset : MonoBehaviour
{
    public Vector3 m_worldOffset;
    public Pickup m_target;

    void LateUpdate()
    {
        if (m_target == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = m_target.transform.position + m_worldOffset;
    }

    void OnPreRender()
    {
        if (m_target == null)
        {
            Destroy(gameObject);
        }
    }

}
