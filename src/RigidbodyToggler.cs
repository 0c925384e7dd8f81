/*
 * Rescales a ragdoll root while keeping its pose. Start records each child's hip-relative position
 * and axes and every joint's angular X spring. ScaleRigs waits a few frames, then moves the root
 * onto the hip and rescales it while this object is inactive. It then rebuilds each child from the
 * stored pose, resets weapons and scales the joint springs to the new size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RigidbodyToggler : MonoBehaviour
{
    /// <summary>
    /// Indexed by child order under this transform and filled once in Start, so children added or
    /// reordered later won't line up.
    /// </summary>
    Vector3[] startPos;
    Vector3[] startForward;
    Vector3[] startUp;
    Player player;
    public SkinnedMeshRenderer mainRenderer;
    public AnimationCurve scaleCurve;
    private int frameTiming;

    ConfigurableJoint[] joints;
    float[] springs;
    public Transform IKTransform;
    Hip hip;
    // Start is called before the first frame update
    void Start()
    {
        player = GetComponentInParent<Player>();
        // Off-screen bound updates are turned off only for players this client doesn't control.
        if (!player.m_hasControl)
        {
            mainRenderer.updateWhenOffscreen = false;
        }

        hip = GetComponentInChildren<Hip>();
        startForward = new Vector3[transform.childCount];
        startUp = new Vector3[transform.childCount];
        startPos = new Vector3[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            startPos[i] = hip.transform.InverseTransformPoint(transform.GetChild(i).position);
            startForward[i] = hip.transform.InverseTransformDirection(transform.GetChild(i).forward);
            startUp[i] = hip.transform.InverseTransformDirection(transform.GetChild(i).up);

        }

        joints = GetComponentsInChildren<ConfigurableJoint>();
        springs = new float[joints.Length];
        for (int i = 0; i < joints.Length; i++)
        {
            springs[i] = joints[i].angularXLimitSpring.spring;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ScaleRigs(float newScale)
    {
        // Dead players and inactive objects are ignored; StopAllCoroutines means only the latest
        // request is applied.
        if (player && player.m_playerDeath && player.m_playerDeath.dead)
            return;
        if (!gameObject.activeInHierarchy)
            return;
        StopAllCoroutines();
        StartCoroutine(DelayScaleRigs(newScale));
    }

    IEnumerator DelayScaleRigs(float newScale)
    {
        // Each yield resumes on a later frame, so the rescale lands several frames after the call.
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        // Scales below 1 are remapped through scaleCurve; 1 and above are used as given.
        if (newScale < 1)
        {
            newScale = scaleCurve.Evaluate(newScale);
        }
        // Moves the root onto the hip and shifts the children back by the same amount, so nothing
        // moves in the world but the root scale now pivots about the hip.
        Vector3 delta = hip.transform.position - transform.root.position;
        transform.root.position += delta;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).position -= delta;
        }

        gameObject.SetActive(false);
        transform.root.localScale = Vector3.one * newScale;

        // Restores every child except the hip to its recorded hip-relative position and rotation,
        // which the new root scale turns into a scaled pose.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).transform != hip.transform)
            {
                transform.GetChild(i).transform.rotation = Quaternion.LookRotation(hip.transform.TransformDirection(startForward[i]), hip.transform.TransformDirection(startUp[i]));
                transform.GetChild(i).transform.position = hip.transform.TransformPoint(startPos[i]);
            }
        }

        gameObject.SetActive(true);

        player.m_weaponHandler.ResetWeapons();
        if (player == Player.localPlayer)
            player.m_weaponHandler.CurrentWeapon = player.m_weaponHandler.CurrentWeapon;


        // Joint springs scale with size: a stored spring of 200 at scale 0.5 becomes 100.
        for (int i = 0; i < joints.Length; i++)
        {
            SoftJointLimitSpring spring = joints[i].angularXLimitSpring;
            spring.spring = springs[i] * transform.root.localScale.x;
            joints[i].angularXLimitSpring = spring;
        }
    }

}
