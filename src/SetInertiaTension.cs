/*
 * Blends a held object's inertia tensor between a unit tensor and its original value, driven by
 * collisions. Contact with anything other than its own holder, or the holder's other held objects,
 * raises collisionValue, which decays every frame. A higher value moves the tensor toward the
 * original. On an object held by another player, the tensor is fixed at unit and the component
 * removes itself.
 */
using UnityEngine;

public class SetInertiaTension : MonoBehaviour
{
    [HideInInspector]
    public Vector3 defaultInertia;
    Vector3 stableInertia = Vector3.one * 1f;

    public float collisionValue;

    private Rigidbody rig;
    private HoldableObject holdable;
    public bool onlyWhileADS;
    private CameraMovement camMovement;
    void Awake()
    {
        rig = GetComponent<Rigidbody>();
        defaultInertia = rig.inertiaTensor;
    }
    private void Start()
    {
        holdable = GetComponent<HoldableObject>();
        if (Player.localPlayer)
            camMovement = Player.localPlayer.GetComponentInChildren<CameraMovement>();

        // The object is held by other player and has been set to local mode. Destroy the code.
        if (holdable && holdable.m_player != Player.localPlayer)
        {
            if (rig)
                rig.inertiaTensor = stableInertia;
            Destroy(this);
            return;
        }
    }
    void Update()
    {
        // Weapon's inertia weakens over time, which makes it sway less.
        collisionValue = Mathf.Lerp(collisionValue, 0, Time.deltaTime * 7f);
        // With onlyWhileADS on and the camera not aiming, the lower bound becomes 1, so the
        // original tensor is always used.
        float interpolation = 0f;
        if (camMovement)
        {
            if (onlyWhileADS && !camMovement.ADS)
            {
                interpolation = 1f;
            }
        }

        if(rig)
        rig.inertiaTensor = Vector3.Lerp(stableInertia, defaultInertia, Mathf.Clamp(collisionValue, interpolation, 1f));
    }
    private void OnCollisionEnter(Collision collision)
    {
        if(!holdable || collision.transform.root == transform.root || (holdable && collision.transform.root == holdable.holder))
            return;

        HoldableObject col = collision.transform.root.GetComponent<HoldableObject>();
        if (col && col.holder == holdable.holder)
            return;

        // A hit at 5 units per second adds 2, and staying contact adds half that rate on each
        // physics step.
        collisionValue += (collision.relativeVelocity.magnitude * 0.4f);
    }
    private void OnCollisionStay(Collision collision)
    {
        if (!holdable || collision.transform.root == transform.root || (holdable && collision.transform.root == holdable.holder))
            return;

        HoldableObject col = collision.transform.root.GetComponent<HoldableObject>();
        if (col && col.holder == holdable.holder)
            return;

        collisionValue += (collision.relativeVelocity.magnitude * 0.2f);
    }
}
