/*
 * Copies the inspector spring, damper and break values onto the ConfigurableJoints found under
 * this object at Start, writing them again every frame while mUpdateVals is set.
 */
using UnityEngine;

public class BulletNet : MonoBehaviour
{

    [HideInInspector] public ConfigurableJoint[] mJoints;

    private bool mUpdateVals = true;

    public int mLinearLimitSpringSpring;
    public int mLinearLimitSpringDamper;
    public int mBreakForce;
    public int mBreakTorque;

    private bool mGrav = false;

    public SoftJointLimitSpring mLinearLimitSpring;

    // Use this for initialization
    void Start()
    {
        mJoints = GetComponentsInChildren<ConfigurableJoint>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!mUpdateVals)
            return;

        // The spring struct is filled from the two int fields before it is assigned, so each joint
        // receives a copy holding the current values.
        mLinearLimitSpring.spring = mLinearLimitSpringSpring;
        mLinearLimitSpring.damper = mLinearLimitSpringDamper;

        for (int i = 0; i < mJoints.Length; i++)
        {
            // The loop stops at the first destroyed entry, so joints listed after it keep their
            // previous settings.
            if (mJoints[i] == null)
                break;

            mJoints[i].linearLimitSpring = mLinearLimitSpring;
            mJoints[i].breakForce = mBreakForce;
            mJoints[i].breakTorque = mBreakTorque;
        }
    }
}
