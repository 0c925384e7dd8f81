/*
 * Precomputes a bouncing flight path in fixed 0.008-second steps and replays it by moving the
 * transform along the stored points. Start sets the launch velocity. Each Update extends the path
 * by up to three steps until it stops, advances a time counter into it, and fires bounce events
 * once playback reaches each recorded hit. Push, called directly or through the network watcher,
 * clears the path and restarts the simulation from the current position.
 */
using System;
using System.Collections.Generic;
using Landfall.Network;
using UnityEngine;
using UnityEngine.Events;

public class TrejectoryCalculator : MonoBehaviour
{
    public float radius = 0.1f;

    public LayerMask mask;

    /// <summary>
    /// Computed path; point i lies i × frameLength seconds of flight after the last launch or Push.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();

    private float frameLength = 0.008f;

    public float forwardForce;

    public float upForce;

    private Vector3 velocity;

    public float speed = 1f;

    private float rotationAmount = 5f;

    public bool rotate = true;

    public bool rotationFollowMovement;

    /// <summary>
    /// Step budget; once it goes negative the component disables itself, stopping both calculation
    /// and playback.
    /// </summary>
    private int maxTotalIterations = 100000;

    public bool followVelForward;

    private Vector3 currentCalcPos;

    private bool firstCollision = true;

    private float bounceRotationAmount = 0.1f;

    /// <summary>
    /// Pending hits; collisionID is the path index where each one fires, and it is set to
    /// int.MaxValue once fired.
    /// </summary>
    public List<TrejectoryCollision> collisions = new List<TrejectoryCollision>();

    public float drag = 0.3f;

    public bool snapRotationNormalOnHit;

    public bool stopAtFirstCollision;

    private int calculationsThisFrame;

    public float StopThreshold = 1f;

    public float gravity = 15f;

    private Vector3 torque;

    private TalkingRock talkingRock;

    private OneShotSFX sfxOLD;

    public UnityEvent startEvent;

    public float collisionEventAngleThreshold;

    public UnityEvent firstCollisionEvent;

    public UnityEvent everyCollisionEvent;

    [HideInInspector]
    public Vector3 firstCollisionNormal;

    private bool isWeapon;

    public int positionID;

    private Vector3 lastPos;

    private Vector3 currentVel;

    private float counter;

    public float airDrag;

    public Action<Vector3> collideAction;

    private bool done;

    private ProjectileSyncWatcher watcher;

    private void Start()
    {
        talkingRock = GetComponent<TalkingRock>();
        if (!rotationFollowMovement)
        {
            torque = UnityEngine.Random.insideUnitSphere.normalized * rotationAmount;
        }
        TrejectoryCalculatorOverride component = GetComponent<TrejectoryCalculatorOverride>();
        // An override on the same object replaces the launch and bounce settings; its gravity
        // scales the default instead of replacing it.
        if ((bool)component)
        {
            forwardForce = component.forwardForce;
            upForce = component.upForce;
            drag = component.bounceDrag;
            StopThreshold = component.stopThreshold;
            gravity *= component.gravity;
            radius = component.radius;
        }
        velocity += base.transform.forward * forwardForce;
        velocity += base.transform.up * upForce;
        currentCalcPos = base.transform.position;
        if (startEvent != null)
        {
            startEvent.Invoke();
        }
        sfxOLD = GetComponent<OneShotSFX>();
        if ((bool)GetComponent<TABGWeapon>())
        {
            bounceRotationAmount = 0.05f;
            isWeapon = true;
        }
        Pickup component2 = GetComponent<Pickup>();
        // Only networked pickups get a watcher; without one, NetworkPush does nothing.
        if ((bool)component2 && component2.NetworkSyncThis)
        {
            watcher = base.gameObject.FetchComponent<ProjectileSyncWatcher>();
            watcher.DoStuffWithTwoVector3Action += DoNetworkPush;
        }
    }

    /// <summary>
    /// Shifts every stored point by delta so that playback follows a moved origin.
    /// </summary>
    internal void Move(Vector3 delta)
    {
        for (int i = 0; i < positions.Count; i++)
        {
            positions[i] += delta;
        }
    }

    private void Update()
    {
        if (!done)
        {
            CalculateTrejectory();
        }
        counter += Time.deltaTime * speed;
        // Example: at 60 fps with speed 1, counter grows about 0.0167 per frame, which is about
        // 2.1 steps, while three are computed, so calculation stays ahead; the clamp holds the
        // last point once the path ends.
        positionID = (int)Mathf.Clamp(counter / frameLength, 0f, positions.Count - 1);
        CheckCollisions(positionID);
        base.transform.position = positions[positionID];
        if (rotate)
        {
            if (followVelForward)
            {
                if (velocity.magnitude > 0.1f)
                {
                    base.transform.rotation = Quaternion.LookRotation(velocity);
                }
            }
            else if (!rotationFollowMovement)
            {
                base.transform.Rotate(torque * Time.deltaTime * 60f);
            }
            else
            {
                base.transform.rotation = Quaternion.FromToRotation(base.transform.up, velocity) * base.transform.rotation;
            }
        }
        // While resting on the final point, spin decays 5% a frame and weapons ease toward a level
        // heading.
        if (positionID == positions.Count - 1 && !rotationFollowMovement)
        {
            torque *= 0.95f;
            if (isWeapon)
            {
                Vector3 forward = base.transform.forward;
                forward.y = 0f;
                base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(forward), Time.deltaTime * 5f);
            }
        }
        if (lastPos != base.transform.position)
        {
            currentVel = base.transform.position - lastPos;
            lastPos = base.transform.position;
        }
    }

    /// <summary>
    /// Fires every pending hit whose index playback has reached, then retires it by setting its ID
    /// to int.MaxValue.
    /// </summary>
    private void CheckCollisions(int currentPositionID)
    {
        for (int i = 0; i < collisions.Count; i++)
        {
            if (collisions[i].collisionID > currentPositionID)
            {
                continue;
            }
            // A threshold of 0 fires for every surface; otherwise only normals within that many
            // degrees of up fire. Spin and the talking rock react either way.
            if (collisionEventAngleThreshold == 0f || Vector3.Angle(collisions[i].normal, Vector3.up) < collisionEventAngleThreshold)
            {
                if (firstCollision)
                {
                    firstCollisionNormal = collisions[i].normal;
                    if (firstCollisionEvent != null)
                    {
                        firstCollisionEvent.Invoke();
                    }
                    firstCollision = false;
                }
                if (everyCollisionEvent != null)
                {
                    everyCollisionEvent.Invoke();
                }
                // collideAction already ran when this hit was calculated; this second call comes
                // at playback and only past the angle threshold.
                collideAction?.Invoke(collisions[i].normal);
            }
            collisions[i].collisionID = int.MaxValue;
            torque += collisions[i].rotationDirection * bounceRotationAmount;
            torque *= 0.3f;
            if ((bool)talkingRock)
            {
                talkingRock.Collision(collisions[i].normal);
            }
        }
    }

    private void CalculateTrejectory()
    {
        for (calculationsThisFrame = 0; calculationsThisFrame < 3; calculationsThisFrame++)
        {
            if (done)
            {
                break;
            }
            // Running out of budget disables the component, but the rest of this frame's steps
            // still run.
            maxTotalIterations--;
            if (maxTotalIterations < 0)
            {
                base.enabled = false;
            }
            positions.Add(GetNextPoint(currentCalcPos));
        }
    }

    private Vector3 GetNextPoint(Vector3 startPos)
    {
        Vector3 inputPos = Vector3.zero;
        inputPos = startPos + velocity * frameLength;
        RaycastHit[] array = Physics.SphereCastAll(new Ray(startPos, inputPos - startPos), radius, Vector3.Distance(startPos, inputPos), mask);
        velocity -= Vector3.up * frameLength * gravity;
        // Air drag removes airDrag × 0.008 of the velocity each step; with airDrag 1.25 that is
        // 1%.
        velocity -= velocity * airDrag * frameLength;
        RaycastHit[] array2 = array;
        foreach (RaycastHit raycastHit in array2)
        {
            // Only hits whose normal opposes the motion by 90 degrees or more count; surfaces met
            // from behind are ignored.
            if (!(Vector3.Angle(raycastHit.normal, inputPos - startPos) < 90f))
            {
                // Reflection keeps the speed, then scales it by drag: speed 10 with drag 0.3
                // leaves 3.
                velocity = Vector3.Reflect(velocity, raycastHit.normal).normalized * velocity.magnitude * drag;
                // Moves the point 0.7 radius off the surface along its normal, so the next step
                // starts away from it.
                inputPos += raycastHit.normal * 0.7f * radius;
                if (stopAtFirstCollision)
                {
                    velocity *= 0f;
                    inputPos = raycastHit.point;
                }
                if (snapRotationNormalOnHit)
                {
                    Vector3 vector = Vector3.Cross(base.transform.right, raycastHit.normal);
                    base.transform.rotation = Quaternion.LookRotation(vector, raycastHit.normal);
                }
                collideAction?.Invoke(raycastHit.normal);
                // Stops when slow enough on a surface within 70 degrees of up, or on any hit when
                // stopAtFirstCollision is set; later hits in the same sweep are still processed.
                if (velocity.magnitude < StopThreshold && (Vector3.Angle(Vector3.up, raycastHit.normal) < 70f || stopAtFirstCollision))
                {
                    base.transform.position = inputPos;
                    Done();
                }
                TrejectoryCollision trejectoryCollision = new TrejectoryCollision();
                // positions.Count equals the index this step's point takes once added, so the
                // event fires when playback reaches it.
                trejectoryCollision.collisionID = positions.Count;
                trejectoryCollision.rotationDirection = -Vector3.Cross(velocity, raycastHit.point);
                trejectoryCollision.normal = raycastHit.normal;
                collisions.Add(trejectoryCollision);
            }
        }
        currentCalcPos = inputPos;
        return inputPos;
    }

    private void Done()
    {
        done = true;
    }

    /// <summary>
    /// Does nothing unless Start found a networked Pickup and fetched a watcher.
    /// </summary>
    public void NetworkPush(Vector3 pos, Vector3 dir)
    {
        if ((bool)watcher)
        {
            watcher.CallDoStuffWithTwoVector3(pos, dir, false, true, false);
        }
    }

    public void DoNetworkPush(Vector3 pos, Vector3 dir)
    {
        base.transform.position = pos;
        Push(dir);
    }

    internal void Push(Vector3 forward, bool forwardIsNormal)
    {
        Push(forward);
    }

    /// <summary>
    /// Restarts from the current position with forward as raw velocity, dropping the old path and
    /// pending hits and setting the budget to 10000; torque and firstCollision carry over.
    /// </summary>
    internal void Push(Vector3 forward)
    {
        counter = 0f;
        done = false;
        velocity = forward;
        currentCalcPos = base.transform.position;
        positions = new List<Vector3>();
        collisions = new List<TrejectoryCollision>();
        maxTotalIterations = 10000;
        // Re-enables the component in case the step budget had disabled it.
        base.enabled = true;
    }
}
