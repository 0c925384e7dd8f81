/*
 * Pushes every body part of the local player upward while the player is skydiving. The strength
 * comes from a curve evaluated at each part's height relative to this object, and the torso gets
 * an extra factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddForceToSkydivingPlayerAboveThisPoint : MonoBehaviour
{


    public float forceMultiplier = 25;

    public float torsoMultiplier = 2;

    public AnimationCurve curve;

    


    private Rigidbody torso;
    private Rigidbody hip;
    private RigidbodyHolder rigs;
    private Skydiving sky;
    private List<Rigidbody> m_rigidbodies;

    // Start is called before the first frame update
    void Start()
    {
        // A local player must exist when this object starts, since all references are taken once
        // here.
        sky = Player.localPlayer.GetComponent<Skydiving>(); 
        rigs = Player.localPlayer.GetComponent<RigidbodyHolder>(); 
        torso = Player.localPlayer.GetComponentInChildren<Torso>().GetComponent<Rigidbody>();
        hip = Player.localPlayer.GetComponentInChildren<Hip>().GetComponent<Rigidbody>();
        m_rigidbodies = rigs.AllRigs; 

    }


    private void FixedUpdate()
    {
        if (sky.enabled)
        {
            for (int i = 0; i < m_rigidbodies.Count; i++)
            {
                Rigidbody rb = m_rigidbodies[i];
                // Parts destroyed since Start are skipped.
                if (rb)
                {
                    // Example: a part 10 units above this object with curve(10) = 0.5 and
                    // forceMultiplier 25 gets 12.5, and the torso gets 25 with torsoMultiplier 2.
                    float distance = curve.Evaluate(rb.transform.position.y - transform.position.y) * forceMultiplier;
                    if (rb == torso)
                    distance *= torsoMultiplier;
                    // Acceleration mode ignores mass, so parts of different mass rise at the same
                    // rate.
                    rb.AddForce(Vector3.up * distance, ForceMode.Acceleration);
                }
            }
        }
    }
}
