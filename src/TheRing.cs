/*
 * Drives a play-area ring: a white circle marks the next zone and a blue circle moves and scales
 * toward it. The cycle is NextRing, which picks a new white circle inside the current one, then
 * StartMoving, which makes the white circle the blue target, then StopRing once the move
 * completes. Update eases the blue circle along a smoothed progress value and publishes it to
 * shaders, and for the last two rings it checks the local player against the wall. Sync methods
 * overwrite the ring state, and the registered Actions report updates, moves, syncs and ring
 * deaths.
 */
using UnityEngine;
using System;
using Landfall.Network;
using System.Collections;


public class TheRing : MonoBehaviour
{

    public Transform white;
    public Transform blue;

    /// <summary>
    /// Index into ringSizes, ringSpeeds and ringTimes; NextRing increments it before use, so the
    /// first NextRing call from 4 uses the entries at index 5.
    /// </summary>
    public int currentRingID = 4;

    public float currentBlueSize = 9000.0f;

    public float[] ringSizes;
    public float[] ringSpeeds;

    public float[] ringTimes;

    public float baseTimeToTravel = 200.0f;

    [HideInInspector] public float timeToTravel = 200.0f;

    [HideInInspector] public float timeBetweenRings = 200.0f;

    public AnimationCurve ringCurve;

    public Vector3 currentBluePosition;

    public float currentWhiteSize;

    public Vector3 currentWhiteRingPosition;

    Vector3 startPosition;

    Vector3 endPosition;

    Vector3 startScale;

    Vector3 endScale;

    /// <summary>
    /// Seconds since the current move began; percentageDone and the closing and kill checks are all
    /// derived from its ratio to timeToTravel.
    /// </summary>
    public float timeTravelled; //most important

    public float betweenRingCounter;

    private float percentageVelocity;

    public float percentagePosition;

    public float percentageDone; //second most important

    public bool isClosing;

    [HideInInspector]
    public bool hasStarted;

    public LayerMask groundMask;

    RingEffect ringGate;

    public bool isMoving;

    public bool isPlayingMoveSound;

    //Invoke stuff...
    Action m_OnRingUpdatedAction;
    Action m_OnRingStartedMovingAction;
    Action m_OnRingSyncAction;
    Action m_OnRingDeathAction;


    internal Vector3 GetPositionInWhiteRing()
    {
        Vector2 circle = UnityEngine.Random.insideUnitCircle * currentWhiteSize * 0.5f;
        return currentWhiteRingPosition + new Vector3(circle.x, 0.0f, circle.y);
    }

    internal Vector3 GetPositionInBlueRing()
    {
        Vector2 circle = UnityEngine.Random.insideUnitCircle * currentBlueSize * 0.5f;
        return currentBluePosition + new Vector3(circle.x, 0.0f, circle.y);
    }

    public static TheRing Instance;

    public float RingBaseTime
    {
        get
        {
            return baseTimeToTravel;
        }
    }

    void Awake()
    {
        Shader.SetGlobalFloat("_TABGRingRadius", 12000.0f);
        timeBetweenRings = ringTimes[0];

        Instance = this;
        transformHelper = new GameObject("RingTransformHelper");

        ringGate = GetComponentInChildren<RingEffect>();
    }

    void FixedUpdate()
    {
        if (hasStarted == false)
            return;

        // Each fixed step adds the gap to the target and then keeps 85% of the velocity; for
        // example, a gap of 0.1 from rest gives a velocity of 0.085.
        percentageVelocity += (percentageDone - percentagePosition);
        percentageVelocity *= 0.85f;
    }

    float endGameCheckingTimer;

    void Update()
    {
        Shader.SetGlobalVector("_TABGRingPos", currentBluePosition);
        Shader.SetGlobalFloat("_TABGRingRadius", ((currentBlueSize * 0.5f) + 25.0f));

        if (Application.isEditor && Input.GetKeyDown(KeyCode.Alpha0))
        {
            NextRing();
        }


        if (Application.isEditor && Input.GetKeyDown(KeyCode.Alpha9))
        {
            StartMoving();
        }



        if (hasStarted == false)
            return;



        endGameCheckingTimer += Time.deltaTime;

        timeTravelled += Time.deltaTime;

        // This test uses percentageDone from the previous frame, so StopRing runs one frame after
        // the move reaches 100%.
        if (percentageDone >= 1.0f && isMoving)
        {
            StopRing();
        }

        // percentageDone equals timeTravelled / timeToTravel, clamped to 0..1; with timeToTravel
        // at 100 and 40 seconds travelled it is 0.4.
        percentageDone = 1.0f - ((timeToTravel - timeTravelled) / timeToTravel);
        percentageDone = Mathf.Clamp(percentageDone, 0.0f, 1.0f);

        percentagePosition += percentageVelocity * 0.005f * 60.0f * Time.deltaTime;

        float p = ringCurve.Evaluate(percentagePosition);

        Vector3 moveDistance = endPosition - startPosition;
        Vector3 newPosition = startPosition + moveDistance * p;
        moveDistance = endScale - startScale;
        Vector3 newSize = startScale + moveDistance * p;

        blue.position = newPosition;
        blue.localScale = newSize;

        currentBlueSize = blue.transform.localScale.x;

        currentBluePosition = blue.position;

        //Closing
        float moveDistance2 = 1.0f - ((timeToTravel - timeTravelled) / timeToTravel);

        // With timeToTravel at 100, isClosing is true from 104 to 117.5 seconds after the move
        // starts, since this ratio is not clamped.
        if (moveDistance2 > 1.04f && moveDistance2 < 1.175f)
        {
            isClosing = true;
        }
        else
        {
            isClosing = false;
        }



        // Kill checks run at most once every 5 seconds, only after twice the travel time has
        // passed, and only for the last two ring IDs; for example, with 8 speeds that means IDs 6
        // and 7.
        if (endGameCheckingTimer > 5.0f && moveDistance2 > 2.0f)
        {
            if (currentRingID >= ringSpeeds.Length - 2)
            {
                KillPlayersOutside();
                endGameCheckingTimer = 0.0f;
            }
        }
    }

    public void GiveBlueTarget(Vector3 position, Vector3 size)
    {
        // Repeated requests for the same target are ignored, so calling StartMoving twice does not
        // restart the move from zero.
        if (position == endPosition)
            return;

        hasStarted = true;

        startPosition = blue.position;
        endPosition = position;
        startScale = blue.transform.localScale;
        endScale = size;
        timeToTravel = baseTimeToTravel / ringSpeeds[currentRingID];
        timeTravelled = 0.0f;

        percentagePosition = 0.0f;
        percentageDone = 0.0f;

        isMoving = true;
        isPlayingMoveSound = true;
    }

    public void StopRing()
    {
        ringGate.CloseGates(currentRingID);

        betweenRingCounter = 0.0f;
        // The wait before the next ring is that ring's time plus 20 seconds, and ring 1 adds
        // another 40; for example, ringTimes[1] = 60 gives 120.
        timeBetweenRings = ringTimes[currentRingID] + 20.0f;

        if (currentRingID == 1)
        {
            timeBetweenRings += 40.0f;
        }

        isMoving = false;
    }

    IEnumerator DelayNextRing()
    {
        yield return new WaitForSeconds(25.0f);
        NextRing();
    }

    public void NextRing()
    {
        // Stops at the last index of ringSpeeds, so the ID never runs past the speed table that
        // GiveBlueTarget reads.
        if (currentRingID >= ringSpeeds.Length - 1)
            return;

        currentRingID++;

        Debug.Log("Next ring... " + currentRingID);

        SetRingSize();

        ringGate.SetRing(currentRingID);

        if (m_OnRingUpdatedAction != null)
        {
            m_OnRingUpdatedAction();
        }
    }

    public void SetBaseTime(float baseTime)
    {
        baseTimeToTravel = baseTime;
    }

    public void SetRingSize()
    {
        // ringSizes may be shorter than ringSpeeds; past its end the white circle keeps its
        // current placement.
        if (currentRingID >= ringSizes.Length)
            return;

        GetNewRingPosition(currentWhiteRingPosition, currentWhiteSize, ringSizes[currentRingID]);
    }


    public void GetNewRingPosition(Vector3 startPosition, float lastRingSize, float newCircleSize)
    {
        Vector3 pos = Vector3.zero;
        int maxCount = 0;

        float radBig = lastRingSize * 0.5f;
        float radSmall = newCircleSize * 0.5f;
        // The new center stays within the old radius minus the new radius minus a 100-unit margin;
        // for example, sizes 4000 and 2000 give 2000 - 1000 - 100 = 900.
        float rad = radBig - radSmall - 100.0f; //Subtract so the circle stays in the big circle

        // RayCastPosition returns Vector3.zero on a miss, so the loop retries until it hits ground
        // above height 130 or reaches 50000 tries; if every try misses, the white ring is centered
        // at the world origin.
        while (pos == Vector3.zero && maxCount < 50000)
        {
            maxCount++;

            Vector3 randomInsideCircle = UnityEngine.Random.insideUnitCircle;
            randomInsideCircle *= rad;

            Vector3 circlePos = startPosition + new Vector3(randomInsideCircle.x, 0.0f, randomInsideCircle.y);

            transformHelper.transform.position = startPosition;
            transformHelper.transform.rotation = Quaternion.LookRotation(circlePos);

            Vector3 local = transformHelper.transform.InverseTransformPoint(circlePos);

            // When the candidate is closer to the world origin than the old center, half the time
            // its local z is negated. This mirrors it across the plane through the old center that
            // is perpendicular to the helper's forward axis, which points from the origin toward
            // the candidate.
            if (startPosition.magnitude > circlePos.magnitude)
            {
                if (UnityEngine.Random.value > 0.5f)
                {
                    local.z *= -1.0f;
                }
            }

            circlePos = transformHelper.transform.TransformPoint(local);



            // From ring 3 on, when hot spots are assigned, 75% of tries use a hot spot instead; if
            // none is in range, a point 10000 units forward is returned and the raycast tests it.
            if (ringHotSpots && currentRingID > 2 && UnityEngine.Random.value > 0.25f)
            {
                circlePos = GetHotSpotInRange(startPosition, rad);
            }

            circlePos.y = 500.0f;

            pos = RayCastPosition(circlePos);
        }

        // Ring 5 ignores the sampled point and keeps the old center shifted one unit along z.
        if (currentRingID == 5)
        {
            pos = currentWhiteRingPosition + Vector3.forward;
        }

        currentWhiteRingPosition = pos;
        currentWhiteSize = newCircleSize;

        white.transform.position = currentWhiteRingPosition;
        white.transform.localScale = Vector3.one * newCircleSize;
    }

    public Transform ringHotSpots;

    Vector3 GetHotSpotInRange(Vector3 pos, float range)
    {
        Vector3 spot = Vector3.forward * 10000.0f;

        var spots = ringHotSpots.GetComponentsInChildren<RingHotspot>();

        System.Collections.Generic.List<Vector3> onSpots = new System.Collections.Generic.List<Vector3>();

        foreach (var s in spots)
        {
            // Each hot spot is jittered on x and z by a whole number from -50 to 49, and only its
            // horizontal distance to pos is compared with range.
            Vector3 s2 = s.transform.position + new Vector3(UnityEngine.Random.Range(-50, 50), 0.0f, UnityEngine.Random.Range(-50, 50));

            if (Vector3.Distance(new Vector3(s2.x, 0.0f, s2.z), new Vector3(pos.x, 0.0f, pos.z)) < range)
            {
                onSpots.Add(s2);
            }
        }

        if (onSpots.Count > 0)
            spot = onSpots[UnityEngine.Random.Range(0, onSpots.Count)];

        return spot;
    }

    Vector3 RayCastPosition(Vector3 testedPosition)
    {
        Vector3 pos = Vector3.zero;

        RaycastHit hit;
        Physics.Raycast(new Ray(testedPosition, Vector3.down), out hit, 10000.0f, (int)groundMask);

        // A hit counts only if it lands above height 130; misses and lower hits return
        // Vector3.zero, the value GetNewRingPosition keeps retrying on.
        if (hit.transform && hit.point.y > 130.0f)
            pos = hit.point;

        return pos;
    }

    void LockedOutEffect()
    {
        InventoryUI.instance.PlayLockoutScreen(UILockedOutScreen.LockedDoorMode.LockedOut, 0.0f);
    }

    public void ToggleLayers(int layers = 0)
    {
        // Inactive children are included, so every renderer and every solid box collider moves to
        // the given layer, while trigger colliders keep their own.
        var renderers = GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].gameObject.layer = layers;
        }

        var boxColliders = GetComponentsInChildren<BoxCollider>(true);

        for (int i = 0; i < boxColliders.Length; i++)
        {
            if(boxColliders[i].isTrigger == false)
            {
                boxColliders[i].gameObject.layer = layers;
            }
        }
    }

    GameObject transformHelper;

    private ServerClient m_Server;

    public void KillPlayersOutside()
    {
        Debug.Log("Check if local player is inside ring");
        if(BossFightHandler.IN_BOSS_FIGHT)
        {
            return;
        }

        if (!Player.localPlayer) return;

        //Work out if the player is inside or outside of the ring... added because wall collider doesnt work when the bottom falls 
        Transform segmentClostest = ringGate.GetClosestWallSegment(Player.localPlayer.m_torso.transform);
        if (segmentClostest != null)
        {
            // The torso counts as outside when it lies behind the nearest wall segment's local z
            // axis; this fires the ring death callbacks rather than killing the player directly.
            if (segmentClostest.InverseTransformPoint(Player.localPlayer.m_torso.transform.position).z < 0.0f)
            {
                m_OnRingDeathAction?.Invoke();
                Debug.Log("Kill local player because not inside ring");
            }
        }
    }

    public void StartMoving()
    {
        GiveBlueTarget(currentWhiteRingPosition, currentWhiteSize * Vector3.one);
        if (m_OnRingStartedMovingAction != null)
        {
            m_OnRingStartedMovingAction();
        }
    }

    /// <summary>
    /// Overwrites the state directly instead of going through NextRing, so SetRingSize and the
    /// ring-updated callbacks do not run; the ring-sync callbacks run instead.
    /// </summary>
    public void SyncRing(byte index, Vector3 position, float size)
    {
        //Index is expected to be the currentRingID value.
        currentRingID = index;

        currentWhiteRingPosition = position;
        currentWhiteSize = size;

        white.transform.position = position;
        white.transform.localScale = Vector3.one * size;

        ringGate.SetRing(currentRingID);

        m_OnRingSyncAction?.Invoke();
    }

    public void SyncTime(float serverTimeTravelled)
    {
        // Only timeTravelled changes; Update recomputes percentageDone from it, and the spring
        // carries the blue circle to the matching point.
        timeTravelled = serverTimeTravelled + 0.05f;
    }

    public void AddOnRingDeathAction(Action a)
    {
        m_OnRingDeathAction += a;
    }

    public void ServerInit(ServerClient server)
    {
        m_Server = server;
    }

    public float GetTimeTravelled()
    {
        return timeTravelled;
    }

    public Vector3 GetCurrentRingPosition()
    {
        return currentWhiteRingPosition;
    }

    public float GetCurrentRingSize()
    {
        return currentWhiteSize;
    }

    public void AddOnRingUpdatedAction(Action a)
    {
        m_OnRingUpdatedAction += a;
    }

    public void AddOnRingStartedMovingAction(Action a)
    {
        m_OnRingStartedMovingAction += a;
    }

    public void AddOnRingSyncAction(Action a)
    {
        m_OnRingSyncAction += a;
    }

}
