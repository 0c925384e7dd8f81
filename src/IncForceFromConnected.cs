/*
 * Applies one relative velocity change of mForce to this rigidbody for each left click. Update
 * latches clicks with |= so none is lost between physics steps, and the next FixedUpdate applies
 * the change once and clears the latch.
 */
using UnityEngine;

public class IncForceFromConnected : MonoBehaviour
{
    public Vector3 mForce;

    private Rigidbody mRigidBody;
    private bool mClickPending;

    // Start is called before the first frame update
    void Start()
    {
        mRigidBody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (!mClickPending)
            return;

        mClickPending = false;
        mRigidBody.AddRelativeForce(mForce, ForceMode.VelocityChange);
        Debug.Log("Do it");
    }

    void Update()
    {
        mClickPending |= Input.GetMouseButtonDown(0);
    }
}
