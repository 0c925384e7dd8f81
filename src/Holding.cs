/*
 * Lets the player hold up to two items. StartHolding fills the main slot first and the off-hand
 * slot next. While the player is standing, it starts coroutines that, two frames later, drag each
 * hand's grip point onto the item's grip and lock it there with a ConfigurableJoint, while
 * HoldweaponStill pins the item near grabbingBaseTransform. Update clears isGrabbing once every
 * needed joint exists, which ends those loops. After that, FixedUpdate (standing) or LateUpdate
 * (seated) steers each item with its PID toward the pose built by HoldObjectInPlace, and Drop
 * destroys the joints and resets all state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public class Holding : MonoBehaviour
{
    public HoldableObject heldObject;
    public HoldableObject heldObjectOffHand;
    public Transform baseTransform;
    Transform grabbingBaseTransform;
    private Rigidbody rightHand;
    private Rigidbody leftHand;
    [HideInInspector]
    public ConfigurableJoint leftHandJoint;
    [HideInInspector]
    public ConfigurableJoint rightHandJoint;
    public float grabForce;
    private float strength = 1;
    [HideInInspector]
    public bool isGrabbing;
    Transform rotaionTarget;
    bool hasMainHandWeapon;
    Player m_player;
    WeaponHandler weapons;
    Sitting sitting;
    PlayerDeath death;
    public LayerMask mask;
    Strength str;
    PID leftHandPID;
    PID rightHandPID;
    StandingDataHandler standingData;
    bool isgmode;
    [EventRef]
    public string soundEvent;
    Skydiving skydiving;

    ProgressBar progress;

    Swimming swimming;

    public bool isGMode
    {
        get
        {
            return isgmode;
        }

        // A player who is down or dead can't enter this mode, and the sound handler is told only
        // when the value actually changes.
        set
        {
            if (m_player.m_playerDeath.isDown || m_player.m_playerDeath.dead)
            {
                value = false;
            }

            bool oldGangsta = isgmode;

            isgmode = value;

            if(oldGangsta != isgmode)
            {
                GlobalInstance<GangstaModeHandler>.Instance.UpdateSound(m_player);
            }
        }
    }

    void Awake()
    {
        death = GetComponent<PlayerDeath>();
        sitting = GetComponent<Sitting>();
        weapons = GetComponent<WeaponHandler>();
        standingData = GetComponent<StandingDataHandler>();
        str = GetComponent<Strength>();
        if (!baseTransform)
        {
            // Awake expects HoldingBaseTransform (unless baseTransform is assigned),
            // GrabbingBaseTransform, HandRight, HandLeft and RotationTarget components below this
            // object.
            baseTransform = GetComponentInChildren<HoldingBaseTransform>().transform;
        }
        grabbingBaseTransform = GetComponentInChildren<GrabbingBaseTransform>().transform;
        rightHand = GetComponentInChildren<HandRight>().GetComponent<Rigidbody>();
        leftHand = GetComponentInChildren<HandLeft>().GetComponent<Rigidbody>();
        rotaionTarget = GetComponentInChildren<RotationTarget>().transform;
        // Every Awake replaces the inspector value of mask with the "Map" layer.
        mask = LayerMask.GetMask("Map");
        leftHandPID = leftHand.GetComponent<PID>();
        rightHandPID = rightHand.GetComponent<PID>();
        m_player = GetComponent<Player>();
        progress = transform.GetComponentInChildren<ProgressBar>();
        swimming = GetComponent<Swimming>();
        skydiving = GetComponent<Skydiving>();
    }

    private void Start()
    {
        // Reports the starting mode once, because the setter reports only changes.
        GlobalInstance<GangstaModeHandler>.Instance.UpdateSound(m_player);
    }

    void Update()
    {
        if (sitting.isSeated)
        {
            return;
        }
        if(death.dead || !heldObject)
        {
            return;
        }
        strength = str.strength;

        // Grabbing ends when every grip that exists has a joint: the main item's right and left
        // grips and both grips of any off-hand item. It also ends at once when the player has
        // transcended. For example, a pistol with only rightHandPos stops grabbing as soon as
        // rightHandJoint exists. The off-hand item's leftHandPos points at its right grip, so its
        // check also waits on leftHandJoint.
        if ((rightHandJoint || !heldObject.rightHandPos) && ((leftHandJoint || !heldObject.leftHandPos) && (!heldObjectOffHand || (rightHandJoint || !heldObjectOffHand.rightHandPos) && (leftHandJoint || !heldObjectOffHand.leftHandPos))) || m_player.m_interactionHandler.hasTranscended)
        {
            if (isGrabbing)
            {
                isGrabbing = false;
            }
        }
    }

    /// <summary>
    /// Seated holding runs once per rendered frame here, while standing holding runs per physics
    /// step in FixedUpdate; only FixedUpdate skips dead players.
    /// </summary>
    void LateUpdate()
    {
        if (sitting.isSeated)
        {
            if (!isGrabbing || m_player.m_interactionHandler.hasTranscended)
            {
                if (heldObject)
                {
                    HoldObjectInPlace(heldObject.rig, heldObject, false);
                }
                if (heldObjectOffHand)
                {
                    HoldObjectInPlace(heldObjectOffHand.rig, heldObjectOffHand, true);
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (death.dead)
        {
            return;
        }
        if (!sitting.isSeated)
        {
            if (!isGrabbing || m_player.m_interactionHandler.hasTranscended)
            {
                if (heldObject)
                {
                    HoldObjectInPlace(heldObject.rig, heldObject, false);
                }
                if (heldObjectOffHand)
                {
                    HoldObjectInPlace(heldObjectOffHand.rig, heldObjectOffHand, true);
                }
            }
        }
    }

    /// <summary>
    /// Builds a target pose in the space of baseTransform, or of the camera's parent when seated,
    /// and passes it to the item's PID, which moves the rigidbody.
    /// </summary>
    void HoldObjectInPlace(Rigidbody rigi, HoldableObject held, bool offHand)
    {
        Vector3 holdingPosition = held.holdingPosition;
        Vector3 holdingRotation = held.holdingRotation;
        Vector3 holdingUpRotation = held.holdingUpRotation;

        if (sitting.isSeated)
        {
            holdingPosition += held.sittingOffset;
        }

        // When transcended, only the z of the forward direction and the y of the up direction are
        // kept, and the item moves 0.3 further along local z.
        if(m_player.m_interactionHandler.hasTranscended)
        {
            holdingRotation.x = 0;
            holdingRotation.y = 0;
            holdingUpRotation.x = 0;
            holdingUpRotation.z = 0;
            holdingPosition.z += 0.3f;
        }

        // Mirrors the pose across local x for the off hand; for example, a holdingPosition of
        // (0.3, 0, 0.5) becomes (-0.3, 0, 0.5).
        if (offHand)
        {
            holdingPosition.x *= -1;
            holdingRotation.x *= -1;
            holdingUpRotation.x *= -1;
            holdingUpRotation.z *= -1;
        }

        Transform armTarget = baseTransform;

        // When seated, x shrinks to 30%, so -0.3 becomes -0.09. The facing resets to plain forward
        // and up, which overrides the rotations above, and the point moves down 0.12 and back 0.05
        // in camera-parent space.
        if (sitting.isSeated)
        {
            holdingPosition.x *= 0.3f;
            holdingRotation = Vector3.forward;
            holdingUpRotation = Vector3.up;
            armTarget = m_player.m_playerCamera.transform.parent.transform;
            holdingPosition = armTarget.TransformPoint(holdingPosition + new Vector3(0,-0.12f,-0.05f));
        }
        else
        {
            holdingPosition = armTarget.TransformPoint(holdingPosition);
        }

        Vector3 forward = armTarget.TransformDirection(holdingRotation);
        Vector3 up = armTarget.TransformDirection(holdingUpRotation);

        // This mode starts again from the raw holdingPosition, which drops the seated and
        // transcended position changes; the off hand stays mirrored. It raises the item 0.2, moves
        // it 0.2 outward and turns its up direction sideways, while forward is kept.
        if (isGMode)
        {
            if (offHand)
            {
                Vector3 pos = held.holdingPosition;
                pos.x *= -1;
                up = armTarget.TransformDirection(Vector3.right);
                holdingPosition = armTarget.TransformPoint(pos + Vector3.up * 0.2f + Vector3.left * 0.2f);
            }
            else
            {
                up = armTarget.TransformDirection(Vector3.left);
                holdingPosition = armTarget.TransformPoint(held.holdingPosition + Vector3.up * 0.2f + Vector3.right * 0.2f);
            }
        }

        bool smoothMovement = false;

        // PID smoothing is requested while a progress bar is running or while the player is
        // swimming.
        if(progress && progress.isProgressing || swimming.isSwimming)
        {
            smoothMovement = true;
        }

        // An item that is too far off is teleported. The limit is 1 unit (2 when seated) times the
        // player's x scale clamped to 1..3, so a standing player with scale 2 snaps items beyond 2
        // units. The snap is skipped while skydiving or when strength is 0.5 or less.
        if (Vector3.Distance(rigi.position, holdingPosition) > (sitting != null && sitting.isSeated ? 2f : 1f) * Mathf.Clamp(transform.localScale.x, 1f, 3f) && !skydiving.enabled && strength > 0.5f)
        {
            rigi.transform.position = holdingPosition;
        }
        // Seated items use the simulated PID, which also gets the seat's velocity inheritance
        // setting and the player.
        if (sitting.isSeated)
        {
            held.pid.DoSimulatedPID(holdingPosition, forward, up, strength, smoothMovement, sitting.currentSeat.inheritVelocityFromRig, m_player);
        }
        else
        {
            held.pid.DoPID(holdingPosition, forward, up, strength, smoothMovement);
        }
    }

    public void StartHolding(HoldableObject holdableObject, bool hasOffHand)
    {
        // The item is scaled by the player's x scale on every pickup.
        holdableObject.transform.localScale *= transform.localScale.x;
        holdableObject.isHeld = true;
        holdableObject.OnHold(m_player);

        bool offHand = false;

        // The first item fills the main slot; any item picked up while that slot is filled goes to
        // the off hand. With hasOffHand set, the left hand doesn't grab the main item.
        if (!hasMainHandWeapon)
        {
            hasMainHandWeapon = true;
            heldObject = holdableObject;

            if (!sitting.isSeated)
            {
                if (heldObject.rightHandPos)
                {
                    StartCoroutine(GrabAfterAAfewFrames(true, rightHand, heldObject, false));
                }
                if (heldObject.leftHandPos && !hasOffHand)
                {
                    StartCoroutine(GrabAfterAAfewFrames(false, leftHand, heldObject, false));
                }
            }
        }
        else
        {
            offHand = true;
            heldObjectOffHand = holdableObject;
            // The left hand grips the off-hand item at its right-hand grip point, so the item's
            // leftHandPos is pointed there.
            heldObjectOffHand.leftHandPos = heldObjectOffHand.rightHandPos;

            if (!sitting.isSeated && heldObjectOffHand.rightHandPos)
            {
                StartCoroutine(GrabAfterAAfewFrames(false, leftHand, heldObjectOffHand, true));
            }
        }

        // Standing pickups are reached for. Seated pickups skip hands and joints: the item becomes
        // kinematic with no interpolation and takes the Sitting layer settings if it has them.
        if (!sitting.isSeated)
        {
            isGrabbing = true;
            StartCoroutine(HoldweaponStill(offHand, holdableObject));
        }
        else
        {
            holdableObject.rig.isKinematic = true;
            holdableObject.rig.interpolation = RigidbodyInterpolation.None;

            SetRigidbodySettings setSettings = holdableObject.GetComponent<SetRigidbodySettings>();

            if (setSettings)
            {
                setSettings.SetRigidbodyLayers(SetRigidbodySettings.Situation.Sitting, true);
            }
        }
    }

    /// <summary>
    /// Waits until the end of two frames before reaching begins.
    /// </summary>
    IEnumerator GrabAfterAAfewFrames(bool mainHand, Rigidbody hand, HoldableObject held, bool offHand)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        StartCoroutine(Grab(mainHand, hand, held, offHand));
    }

    /// <summary>
    /// Each frame, until grabbing ends or the item is destroyed, moves the chosen hand toward its
    /// grip point while that hand has no joint, with the hand's collider turned off. Both hand
    /// colliders are turned back on when the loop exits.
    /// </summary>
    IEnumerator Grab(bool mainHand, Rigidbody hand, HoldableObject held, bool offHand)
    {
        isGrabbing = true;
        while (isGrabbing && held != null)
        {
            if(mainHand)
            {
                if (!rightHandJoint && !m_player.m_interactionHandler.hasTranscended)
                {
                    ReachForPoint(rightHand, rightHand.transform.GetChild(0).position, held.rightHandPos, false, held.rig, held, offHand);
                    rightHand.GetComponentInChildren<Collider>().enabled = false;
                }
            }
            else
            {
                if(!leftHandJoint && !m_player.m_interactionHandler.hasTranscended)
                {
                    ReachForPoint(leftHand, leftHand.transform.GetChild(0).position, held.leftHandPos, true, held.rig, held, offHand);
                    leftHand.GetComponentInChildren<Collider>().enabled = false;
                }
            }
            yield return null;
        }
        leftHand.GetComponentInChildren<Collider>().enabled = true;
        rightHand.GetComponentInChildren<Collider>().enabled = true;
    }

    /// <summary>
    /// While grabbing, holds the item at its holding offset from grabbingBaseTransform (mirrored
    /// for the off hand), facing along the main item's holdingRotation.
    /// </summary>
    IEnumerator HoldweaponStill(bool offHand, HoldableObject held)
    {
        while (isGrabbing && held != null)
        {
            Vector3 offset = held.holdingPosition;
            if (offHand)
            {
                offset.x *= -1;
            }
            held.rig.transform.position = grabbingBaseTransform.TransformPoint(offset);
            held.rig.transform.rotation = Quaternion.LookRotation(grabbingBaseTransform.TransformDirection(heldObject.holdingRotation));

            yield return null;
        }
    }

    public void Drop()
    {
        if (rightHandJoint)
        {
            // DestroyImmediate removes the joints now, so the joint fields read as empty straight
            // away instead of at the end of the frame.
            DestroyImmediate(rightHandJoint);
        }
        if (leftHandJoint)
        {
            DestroyImmediate(leftHandJoint);
        }

        List<HoldableObject> heldObjects = new List<HoldableObject>();

        if (heldObject)
        {
            heldObjects.Add(heldObject);
        }
        if (heldObjectOffHand)
        {
            heldObjects.Add(heldObjectOffHand);
        }

        if (heldObject)
        {
            heldObject.OnDrop();
        }
        if (heldObjectOffHand)
        {
            heldObjectOffHand.OnDrop();
        }

        // Each released item falls freely again: gravity is on, drag and angular drag are zero,
        // and its colliders' physic materials are cleared.
        for (int i = 0; i < heldObjects.Count; i++)
        {
            heldObjects[i].holder = null;
            heldObjects[i].isHeld = false;
            heldObjects[i].rig.useGravity = true;
            heldObjects[i].rig.drag = 0;
            heldObjects[i].rig.angularDrag = 0;

            Collider[] cols = heldObjects[i].GetComponentsInChildren<Collider>();

            foreach (Collider col in cols)
            {
                col.material = null;
            }
        }

        weapons.leftWeapon = null;
        weapons.rightWeapon = null;

        heldObject = null;
        heldObjectOffHand = null;
        hasMainHandWeapon = false;

        // Clearing isGrabbing also ends any running Grab or HoldweaponStill loop on its next
        // frame.
        isGrabbing = false;
    }

    void ReachForPoint(Rigidbody rigToReach, Vector3 forcePosition, Transform targetPositionTransform, bool isLeft, Rigidbody rigToGrab, HoldableObject held, bool offHand)
    {
        if (targetPositionTransform == null) 
        {
            return;
        }

        // Moves the hand so its grip child, forcePosition, lands on the target. For example, a
        // hand at (0,0,0) with its grip at (0,0,0.1) and a target at (1,0,0) moves to (1,0,-0.1).
        Debug.DrawLine(forcePosition, targetPositionTransform.position - (forcePosition - rigToReach.position));
        rigToReach.MovePosition(targetPositionTransform.position - (forcePosition - rigToReach.position));
        // The distance uses the grip position from before this move, so the joint is made once the
        // grip starts a frame within 0.5 units of the target.
        if (Vector3.Distance(targetPositionTransform.position, forcePosition) < 0.5f)
        {
            ConnectRig(rigToReach, rigToGrab, targetPositionTransform, isLeft, held, offHand);
        }
    }

    private void ConnectRig(Rigidbody startRig, Rigidbody targetRig, Transform targetPositionTransform, bool isLeft, HoldableObject held, bool offHand)
    {
        if(!targetRig)
        {
            return;
        }

        // No joint is made for a player who is dead or down.
        if(m_player.m_playerDeath.dead || m_player.m_playerDeath.isDown)
        {
            return;
        }

        ConfigurableJoint newJoint = startRig.gameObject.AddComponent<ConfigurableJoint>();

        if(offHand)
        {
            // For the off hand, the grip transform's local y Euler angle is negated.
            targetPositionTransform.localRotation = Quaternion.Euler(targetPositionTransform.localEulerAngles.x, -targetPositionTransform.localEulerAngles.y, targetPositionTransform.localEulerAngles.z);
        }



        // Snaps the hand so its grip child sits exactly on the target point, with the target's
        // rotation, before the joint binds them.
        startRig.transform.rotation = targetPositionTransform.rotation;
        startRig.transform.position += targetPositionTransform.position - startRig.transform.GetChild(0).position;
        newJoint.connectedBody = targetRig;
        newJoint.projectionMode = JointProjectionMode.PositionAndRotation;
        newJoint.xMotion = ConfigurableJointMotion.Locked;
        newJoint.yMotion = ConfigurableJointMotion.Locked;
        newJoint.zMotion = ConfigurableJointMotion.Locked;
        newJoint.angularXMotion = ConfigurableJointMotion.Limited;
        newJoint.angularYMotion = ConfigurableJointMotion.Limited;
        newJoint.angularZMotion = ConfigurableJointMotion.Limited;

        // Twist limits map to angular X (y is the high limit, x the low limit), and swing limits
        // map to angular Y and Z.
        SoftJointLimit newLimit = newJoint.highAngularXLimit;
        newLimit.limit = held.twistAngles.y;
        newJoint.highAngularXLimit = newLimit;
        newLimit.limit = held.twistAngles.x;
        newJoint.lowAngularXLimit = newLimit;
        newLimit.limit = held.swingAngles.x;
        newJoint.angularYLimit = newLimit;
        newLimit.limit = held.swingAngles.y;
        newJoint.angularZLimit = newLimit;

        SoftJointLimitSpring newLimitSpring = newJoint.angularXLimitSpring;
        newLimitSpring.spring = held.swingSpring;
        newJoint.angularXLimitSpring = newLimitSpring;

        newLimitSpring.spring = held.twistSpring;
        newJoint.angularYZLimitSpring = newLimitSpring;

        // Anchors the joint at the grip child, in the hand's local space.
        newJoint.anchor = startRig.transform.InverseTransformPoint(startRig.transform.GetChild(0).position);

        // Storing the joint stops Grab from reaching with this hand and counts toward ending
        // grabbing in Update.
        if (isLeft)
        {
            leftHandJoint = newJoint;
        }
        else
        {
            rightHandJoint = newJoint;
        }
    }

    public void SetGangstaMode(bool gangstaMode)
    {
        // Goes through isGMode so the dead/down rule and the sound update apply.
        isGMode = gangstaMode;
    }
}
