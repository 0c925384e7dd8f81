/*
 * Carries the per-item data a holder uses: hand grip points, holding pose, sitting offset, and
 * joint swing and twist limits and springs. Awake caches the Rigidbody, PID and DragHandler, and
 * finds the grip transforms from RightHandPos and LeftHandPos children; a missing grip stays null.
 * Holding sets isHeld, and Update sets drag fully on while the item is held and off otherwise.
 */
using UnityEngine;

public class HoldableObject : MonoBehaviour
{
    public Vector3 holdingPosition;
    public Vector3 holdingRotation;
    public Vector3 holdingUpRotation;
    public Vector3 sittingOffset;

    [HideInInspector]
    public Rigidbody rig;
    [HideInInspector]
    public Transform leftHandPos;
    [HideInInspector]
    public Transform rightHandPos;
    [HideInInspector]
    public PID pid;

    public Vector2 swingAngles;
    public float swingSpring;
    public Vector2 twistAngles;
    public float twistSpring;

    public bool isHeld;
    DragHandler dragHandler;

    public Transform holder;

    Pickup pickup;

    [HideInInspector]
    public Player m_player;

    void Awake()
    {
        pid = GetComponent<PID>();
        rig = GetComponent<Rigidbody>();
        RightHandPos rightHand = GetComponentInChildren<RightHandPos>();
        if (rightHand)
        {
            rightHandPos = rightHand.transform;
        }

        LeftHandPos leftHand = GetComponentInChildren<LeftHandPos>();
        if (leftHand)
        {
            leftHandPos = leftHand.transform;
        }
        dragHandler = GetComponent<DragHandler>();
        pickup = GetComponent<Pickup>();
    }

    public void OnHold(Player player)
    {
        m_player = player;
    }

    /// <summary>
    /// OnHold and OnDrop only record or clear the holding player.
    /// </summary>
    public void OnDrop()
    {
        m_player = null;
    }

    void Update()
    {
        if (isHeld)
        {
            dragHandler.dragAmount = 1;
            return;
        }
        dragHandler.dragAmount = 0;
    }
}
