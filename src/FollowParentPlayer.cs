/*
 * Snaps to the hip or torso of the Player above it in each LateUpdate. The part is chosen once in
 * Start, so changing targetPart later has no effect.
 */
using UnityEngine;

public class FollowParentPlayer : MonoBehaviour
{
    public TargetPart targetPart;
    public enum TargetPart {Hip, Torso}
    Transform target;

    void Start()
    {
        if (targetPart == TargetPart.Hip)
            target = GetComponentInParent<Player>().m_hip.transform;
        else
            target = GetComponentInParent<Player>().Torso.transform;
    }

    void LateUpdate()
    {
        transform.position = target.position;
    }
}
