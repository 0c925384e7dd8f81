/*
 * Each frame decides whether this foot's collider gets back the physic material it had at startup.
 * The decision uses the hip correction, whether the foot's side matches the step side, and, in
 * animation state 0, how far the foot is from the torso on the ground plane.
 */
using UnityEngine;
using Crest;

public class FootHandler : MonoBehaviour
{
    private AnimationHandler animHandler;
    private Collider collider;
    public PhysicMaterial slippery;
    private PhysicMaterial footMaterial;
    private Transform torso;
    private MovementDataHandler moveData;
    private Rigidbody rig;
    private RotationHandler rot;
    private Vector3 rotationDif;
    private AnimationObject anim;
    private StepHandler handler;

    // Use this for initialization
    void Start ()
    {
        animHandler = transform.root.GetComponent<AnimationHandler>();
        moveData = transform.root.GetComponent<MovementDataHandler>();
        collider = GetComponentInChildren<Collider>();
        rig = GetComponent<Rigidbody>();
        // Caches the collider's starting material so that SetFoot(true) can put it back later.
        footMaterial = collider.material;
        torso = transform.root.GetComponentInChildren<Torso>().transform;
		rot = transform.root.GetComponent<RotationHandler> ();
		handler = transform.root.GetComponent<StepHandler> ();
		anim = GetComponentInChildren<AnimationObject> ();
	}

	void Update()
    {
		// The distance is the sum of the x and z gaps, with height ignored. For example, a torso
		// at x 1, z 2 and a foot at x 1.05, z 2.08 gives 0.13, which is over the 0.1 limit.
		float dif = Mathf.Abs (torso.position.x - transform.position.x) + Mathf.Abs (torso.position.z - transform.position.z);
		// Hip correction above 30, or an animation side that differs from the StepHandler's side,
		// takes priority and returns before the animation-state check.
		if (rot.hipCorrectionAmount > 30f ||(anim && anim.isLeft != handler.isLeft)) {
			SetFoot (false);
			return;
		}
		if (animHandler.animationState == 0) {
			if (dif > 0.1f || rotationDif.magnitude > 15f) {
				SetFoot (false);
			} else {
				SetFoot (true);
			}
		} else {
			SetFoot (true);
		}
    }

	void FixedUpdate()
	{
		
	}

    private void SetFoot(bool active)
    {
        if (active)
        {
            collider.material = footMaterial;
        }
    }

}
