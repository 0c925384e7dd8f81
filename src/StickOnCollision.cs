/*
 * Makes this object stick, once, to the first thing it touches that is not part of a Weapon or
 * Player hierarchy. It does this by adding a ConfigurableJoint that locks linear motion to the
 * other body. Break limits come from the BulletNet on the parent, scaled by mStickyMul, so a
 * strong enough pull frees it.
 */
using UnityEngine;

public class StickOnCollision : MonoBehaviour
{
    /// <summary>
    /// The Object that that Arrow has stuck to
    /// </summary>
    public GameObject mStuckTo;


    private bool mDidTheSticking;

    private float mBreakForce = 100;
    private float mBreakTorque;

    public float mStickyMul = 1;

    ConfigurableJoint mStickyJoint;


    private BulletNet mBulletNet;

    // Start is called before the first frame update
    void Start()
    {
        // Requires a parent that carries a BulletNet; the sticking step reads its break values.
        mBulletNet = transform.parent.GetComponent<BulletNet>();

    }

    private void OnCollisionEnter(Collision collision)
    {
        StickItToTheThing(collision);
    }

    private void OnCollisionStay(Collision collision)
    {
        // The stay event retries each physics step, so a projectile that first touched a weapon or
        // player can still stick to something it is resting on later.
        StickItToTheThing(collision);
    }

    private void StickItToTheThing(Collision c)
    {

        // The flag guarantees at most one joint per object.
        if (mDidTheSticking) return;


        if (c.transform.GetComponentInParent<Weapon>()) return;
        if (c.transform.GetComponentInParent<Player>()) return;



        // The flag is set before the joint is built, so a second contact in the same step cannot
        // add another joint.
        mDidTheSticking = true;


        mStuckTo = c.gameObject;




        mStickyJoint = gameObject.AddComponent<ConfigurableJoint>();

        mStickyJoint.connectedBody = c.other.GetComponent<Rigidbody>();


        // Only the position axes are locked; the angular axes keep the joint's default free
        // motion, so the stuck object can still swing about the contact.
        mStickyJoint.xMotion = ConfigurableJointMotion.Locked;
        mStickyJoint.yMotion = ConfigurableJointMotion.Locked;
        mStickyJoint.zMotion = ConfigurableJointMotion.Locked;


        mStickyJoint.breakForce = mBulletNet.mBreakForce* mStickyMul;
        mStickyJoint.breakTorque = mBulletNet.mBreakTorque* mStickyMul;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
