using UnityEngine;

public class IncForceFromConnected : MonoBehaviour
{
    public Vector3 mForce;

    private Rigidbody mRigidBody;
    private bool mDoShit;

    // Start is called before the first frame update
    void Start()
    {
        mRigidBody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (!mDoShit)
            return;

        mDoShit = false;
        mRigidBody.AddRelativeForce(mForce, ForceMode.VelocityChange);
        Debug.Log("Do it");
    }

    void Update()
    {
        mDoShit |= Input.GetMouseButtonDown(0);
    }
}
