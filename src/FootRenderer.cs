/*
 * Turns a foot visual: while the parent CollisionChecker's sinceGrounded is below 0.1, it faces
 * the grounded forward from the movement data; otherwise it takes the identity world rotation.
 */
using UnityEngine;

public class FootRenderer : MonoBehaviour
{
    private CollisionChecker collisionChecker;
    private MovementDataHandler movementData;

    // Use this for initialization
    void Start ()
    {
        collisionChecker = GetComponentInParent<CollisionChecker>();
        movementData = transform.root.GetComponent<MovementDataHandler>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (collisionChecker.sinceGrounded < 0.1f)
            transform.rotation = Quaternion.LookRotation(movementData.groundedForward);
        else
            transform.rotation = Quaternion.identity;
	}
}
