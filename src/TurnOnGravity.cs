/*
 * Switches gravity on, once, for every Rigidbody under this object after mTurnOnAfterSec seconds
 * have passed since the first frame.
 */
using UnityEngine;

public class TurnOnGravity : MonoBehaviour
{
    private Rigidbody[] mBodies;

    public float mTurnOnAfterSec;

    private float mLifeTime;


    private bool mOnce;

    // Start is called before the first frame update
    void Start()
    {
        // Only bodies present and active at Start are collected; children added later are not
        // affected.
        mBodies = GetComponentsInChildren<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (mOnce) return;
        mLifeTime += Time.deltaTime;

        // The comparison is strictly greater than, so with a delay of 0 gravity turns on during
        // the first frame.
        if (mLifeTime > mTurnOnAfterSec)
        {
            mOnce = true;
            foreach (Rigidbody b in mBodies)
            {
                b.useGravity = true;

            }
        }
    }
}
