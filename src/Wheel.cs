/*
 * Tracks whether one vehicle wheel is in ground contact and can destroy it. Start gathers the
 * wheel's own components and the main rigidbody of the Car above it. Update turns the
 * sinceGrounded timer into the isActive flag and samples the first child's forward direction.
 * KillWheel shuts the wheel down and plays its debris effects.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public float sinceGrounded;
    public float groundAmount;
    public Rigidbody rig;
    public Rigidbody carRig;
    public bool isActive;
    WheelCollisionChecker collisionChecker;
    HoverRaycaster raycastChecker;
    public Vector3 forward;
    ConfigurableJoint joint;

    public SphereCollider collider;

    public GameObject tire;
    public ParticleSystem[] destroyParts;
    void Start()
	{
        rig = GetComponent<Rigidbody>();
        collisionChecker = GetComponent<WheelCollisionChecker>();
        raycastChecker = GetComponent<HoverRaycaster>();
        joint = GetComponent<ConfigurableJoint>();
        collider = GetComponentInChildren<SphereCollider>();
        // A Car must sit on this object or one of its parents, or this line throws.
        carRig = GetComponentInParent<Car>().mainRig;
    }

    // Update is called once per frame
    void Update()
    {
        // While the car body is kinematic the timer stops and isActive and forward keep their last
        // values.
        if (carRig.isKinematic) return;
        // The wheel counts as active only while sinceGrounded is under 0.1 s. The check runs
        // before the increment below.
        isActive = sinceGrounded < 0.1f;
        forward = transform.GetChild(0).forward;

        sinceGrounded += Time.deltaTime;
    }

    public void KillWheel()
    {
        // Disabling the component stops Update, so isActive stays false after this.
        enabled = false;
        isActive = false;
        if (collisionChecker) collisionChecker.active = false;
        if (raycastChecker) raycastChecker.active = false;

        // Shrinks the collider to a quarter of its radius, e.g. 0.4 becomes 0.1, instead of
        // removing it.
        if (collider) collider.radius *= 0.25f;
        if (tire) tire.SetActive(false);

        for (int i = 0; i < destroyParts.Length; i++)
        {
            // Each effect is moved to the wheel's current position before playing, so it bursts
            // where the wheel was.
            destroyParts[i].transform.position = transform.position;
            destroyParts[i].Play();
        }
    }
}
