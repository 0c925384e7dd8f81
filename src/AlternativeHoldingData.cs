/*
 * Swaps a held object's holding pose while the holder's AnimationHandler reports state 1. In that
 * state the inspector-set position and rotation replace the HoldableObject's values. Otherwise the
 * defaults captured at Start are written back every frame, and the up rotation always stays at its
 * captured default.
 */
using UnityEngine;

public class AlternativeHoldingData : MonoBehaviour {

    [HideInInspector]
    public Vector3 holdingPositionDefault;
    [HideInInspector]
    public Vector3 holdingRotationDefault;
    [HideInInspector]
    public Vector3 holdingUpRotationDefault;

    public Vector3 holdingPosition;
    public Vector3 holdingRotation;
    public Vector3 holdingUpRotation;


    Vector3 holdingPositionTarget;
    Vector3 holdingPositionVelocity;

    Vector3 holdingRotationTarget;
    Vector3 holdingRotationUpTarget;

    HoldableObject holdable;

    AnimationHandler holderAnim;

    // Use this for initialization
    void Start () {

        holdable = GetComponent<HoldableObject>();

        // The defaults are captured here, so the HoldableObject must still hold its original pose
        // when Start runs.
        holdingPositionDefault = holdable.holdingPosition;
        holdingRotationDefault = holdable.holdingRotation;
        holdingUpRotationDefault = holdable.holdingUpRotation;


        Player p = Player.localPlayer;
        if (p && p.GetComponentInChildren<ADSDEBUGGER>())
        {
            this.enabled = false;
        }

    }

    // Update is called once per frame
    void Update () {

        if (holdable.holder)
        {
            // The handler is looked up once per holder and cleared when the object is dropped, so
            // the next pickup fetches it again.
            if (!holderAnim)
            {
                holderAnim = holdable.holder.transform.root.GetComponent<AnimationHandler>();
            }
        }
        else
        {
            holderAnim = null;
        }

        if (holderAnim && holderAnim.animationState == 1)
        {
            holdable.holdingPosition = holdingPosition;
            holdable.holdingRotation = holdingRotation;
            holdable.holdingUpRotation = holdingUpRotationDefault;
        }
        else
        {
            holdable.holdingPosition = holdingPositionDefault;
            holdable.holdingRotation = holdingRotationDefault;
            holdable.holdingUpRotation = holdingUpRotationDefault;
        }
        
    }
}
