/*
 * Runs a grenade effect in which a group of arrows rises, turns upward, spreads out and then
 * launches one by one. Start records each arrow's local position and starts the sequence
 * coroutine. The arrows spread from those recorded positions while scaler1 grows. Each arrow then
 * travels along arrowMoveCurve after a random delay before its own MoveTransform and RaycastTrail
 * take over. scaler1 is finally sent back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VolleyGrenade : MonoBehaviour
{

    MoveTransform[] arrows;
    Vector3[] startPositions;


    public Transform arrowHolder;
    public Transform move;

    public PhysicsScaler scaler1;

    public AnimationCurve arrowMoveCurve;
    public LayerMask mask;
    public float moveUpSpring = 1f;


    void Start()
    {
        arrows = GetComponentsInChildren<MoveTransform>();
        startPositions = new Vector3[arrows.Length];

        for (int i = 0; i < startPositions.Length; i++)
        {
            startPositions[i] = arrows[i].transform.localPosition;
        }
        StartCoroutine(PlayEffect());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator PlayEffect()
    {
        // The default lift is 12 units, but the ray reaches only 8, so a hit brings the target to
        // 0.6 below the hit point (a ceiling at 5 gives 4.4).
        Vector3 targetPos = transform.position + Vector3.up * 12f;
        RaycastHit hit;
        Physics.Raycast(new Ray(transform.position, Vector3.up), out hit, 8f, (int)mask);

        // With no hit, hit.transform stays null and the 12-unit target is kept.
        if (hit.transform)
        {
            targetPos = transform.position + (hit.distance - 0.6f) * Vector3.up;
        }

        float t = 0;
        Vector3 velocity = Vector3.zero;
        Vector3 torque = Vector3.zero;
        while (t < 0.25f)
        {
            t += Time.deltaTime;

            // The cross product gives the axis that turns move's forward toward up, scaled by the
            // remaining angle. The 0.7 damping each frame limits overshoot, and the rotation is
            // snapped to up after the loop anyway.
            Vector3 cross = Vector3.Cross(move.forward, Vector3.up) * Vector3.Angle(move.forward, Vector3.up);
            torque += cross * Time.deltaTime * 400;
            torque *= 0.7f;
            move.Rotate(torque * Time.deltaTime, Space.World);


            Vector3 dif = (targetPos - move.position);
            // Clamping to length 1 keeps far targets from pulling harder than a target 1 unit
            // away.
            dif = Vector3.ClampMagnitude(dif, 1f);
            velocity += dif * Time.deltaTime * 1.3f * moveUpSpring;
            velocity *= 0.85f;
            move.position += velocity * Time.deltaTime;

            yield return null;
        }
        move.transform.rotation = Quaternion.LookRotation(Vector3.up);

        scaler1.targetScale = 300f;
        t = 0;
        while (t < 0.1f)
        {
            t += Time.deltaTime;

            // The spread follows scaler1's current x scale over 26, so a scale of 26 reproduces
            // the recorded layout and a scale of 52 doubles every offset.
            float s = (scaler1.transform.localScale.x / 26f);
            for (int i = 0; i < startPositions.Length; i++)
            {
                arrows[i].transform.localPosition = startPositions[i] * s * 1f;
            }
            yield return null;
        }

        for (int i = 0; i < arrows.Length; i++)
        {
            // Each arrow waits its own delay, picked from 0 up to 2 seconds.
            StartCoroutine(ShootArrow(arrows[i].transform, Random.Range(0f, 2f)));
        }
        t = 0;
        while (t < 0.1f)
        {
            t += Time.deltaTime;

            float s = (scaler1.transform.localScale.x / 26f);
            for (int i = 0; i < startPositions.Length; i++)
            {
                arrows[i].transform.localPosition = startPositions[i] * s * 1f;
            }
            yield return null;
        }

        yield return new WaitForSeconds(2);

        // After two seconds the scaler is told to shrink back to zero.
        scaler1.targetScale = 0;
        yield return new WaitForSeconds(1f);
    }


    private IEnumerator ShootArrow(Transform target, float delay)
    {
        yield return new WaitForSeconds(delay);

        float t = 0f;
        float lastValue = 0f;
        // The loop runs until the time of the curve's last key, so the curve needs at least one
        // key.
        while (t < arrowMoveCurve.keys[arrowMoveCurve.keys.Length - 1].time)
        {
            // Stepping by the change in curve value moves the arrow against its forward axis by
            // the curve's value at the last sampled time.
            var dif = arrowMoveCurve.Evaluate(t) - lastValue;
            target.position = target.position + -target.forward * dif;
            lastValue = arrowMoveCurve.Evaluate(t);
            t += Time.deltaTime;
            yield return null;
        }

        // Both components must exist on every arrow; they are only enabled once the curve motion
        // ends.
        target.GetComponent<MoveTransform>().enabled = true;
        target.GetComponent<RaycastTrail>().enabled = true;
    }
}
