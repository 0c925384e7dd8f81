/*
 * Pulls the right hand's rigidbody toward a target each time Reach is called and returns how far
 * the hand still is from it.
 */
using UnityEngine;

public class ReachOutBehaviour : MonoBehaviour
{
    public bool isReaching;
    Transform rightHandPosition;
    Rigidbody rightHandRig;
    bool reachedLastFrame;
    private float force = 50f;
    void Start()
    {
        rightHandRig = GetComponentInChildren<HandRight>().GetComponent<Rigidbody>();
        rightHandPosition = rightHandRig.GetComponentInChildren<ForcePosition>().transform;
    }

    private void Update() 
    {
        // reachedLastFrame is set by Reach, so Update clears isReaching only after a frame in which
        // Reach was not called.
        if (!reachedLastFrame)
        {
            isReaching = false;
        }
        reachedLastFrame = false;
    }

    public float Reach (Transform target)
    {
        isReaching = true;
        reachedLastFrame = true;
        Vector3 reachPoint = target.position - rightHandPosition.position;
        // Offsets longer than one unit are cut to length one, so one call adds at most 50 of
        // velocity. Nearer targets get less, e.g. 25 at 0.5 units away.
        if (reachPoint.magnitude > 1)
        {
            reachPoint = reachPoint.normalized;
        }
        rightHandRig.AddForceAtPosition(reachPoint * force, rightHandPosition.position, ForceMode.VelocityChange);
        return Vector3.Distance(rightHandPosition.position, target.position);
    }
}
