/*
 * Two components ease a Vector3 rotation target toward a forward or a back pose. They choose the
 * pose by whether the root StepHandler's isLeft matches this component's isLeft. A new pose
 * becomes the goal only after a delay, and then a damped velocity carries currentTarget toward it.
 * HardAnimation uses one fixed set of values. HardAnimations reads its values from an array
 * indexed by the root AnimationHandler's animationState, and it also switches the local
 * CollisionChecker on while the step side differs from isLeft.
 */
using UnityEngine;

public class HardAnimation : MonoBehaviour
{
    public bool isLeft = false;
    public Vector3 targetRotationForward;
    public Vector3 targetRotationBack;
    private Vector3 currentTarget;
    private Vector3 currentTargetGoal;
    public float friction;
    public float movementAmount;
    public float delay;
    private float counter;
    private Vector3 velocity;
    private StepHandler step;
    private ConfigurableJoint joint;
    private Quaternion startRot;
    private Quaternion startRotLocal;

    // Start is called before the first frame update
    void Start()
    {
        joint = GetComponent<ConfigurableJoint>();
        step = transform.root.GetComponent<StepHandler>();
        startRot = transform.rotation;
        startRotLocal = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 target;
        if (step.isLeft == isLeft)
        {
            target = targetRotationForward;
        }
        else
        {
            target = targetRotationBack;
        }

        // The goal switches only after the pending target has differed for delay seconds of summed
        // frame time; for example, a delay of 0.2 at 60 fps waits about 12 frames. The counter
        // resets only when the switch happens, so time counted before the target flips back
        // carries over.
        if(currentTargetGoal != target)
        {
            if (counter >= delay)
            {
                counter = 0;
                currentTargetGoal = target;
            }
            else
            {
                counter += Time.deltaTime;
            }
        }
        // Acceleration grows with the remaining distance. Friction then removes friction times
        // deltaTime of the velocity, so a friction of 5 at 60 fps keeps about 92% of the velocity
        // each frame.
        velocity += (currentTargetGoal - currentTarget) * Time.deltaTime;
        velocity -= velocity * friction * Time.deltaTime;
        currentTarget += velocity * movementAmount * Time.deltaTime;
    }
}
[System.Serializable]
public class HardPhysicsAnimation
{
    public Vector3 targetRotationForward;
    public Vector3 targetRotationBack;
    public float friction;
    public float movementAmount;
    public float delay;
}

public class HardAnimations : MonoBehaviour
{
    public bool isLeft = false;
    public HardPhysicsAnimation[] animations;
    AnimationHandler animHandler;
    private Vector3 currentTarget;
    private Vector3 currentTargetGoal;
    private float counter;
    private Vector3 velocity;
    private StepHandler step;
    private ConfigurableJoint joint;
    private Quaternion startRot;
    private Quaternion startRotLocal;
    private CollisionChecker checker;

    // Start is called before the first frame update
    void Start()
    {
        animHandler = transform.root.GetComponent<AnimationHandler>();
        joint = GetComponent<ConfigurableJoint>();
        checker = GetComponent<CollisionChecker>();
        step = transform.root.GetComponent<StepHandler>();
        startRot = transform.rotation;
        startRotLocal = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 target;
        if (step.isLeft == isLeft)
        {
            // animationState must be a valid index into animations.
            target = animations[animHandler.animationState].targetRotationForward;
        }
        else
        {
            target = animations[animHandler.animationState].targetRotationBack;
        }

        if (currentTargetGoal != target)
        {
            if (counter >= animations[animHandler.animationState].delay)
            {
                counter = 0;
                currentTargetGoal = target;
            }
            else
            {
                counter += Time.deltaTime;
            }
        }

        if (isLeft != step.isLeft)
        {
            checker.active = true;
        }
        else
        {
            checker.active = false;
        }

        velocity += (currentTargetGoal - currentTarget) * Time.deltaTime;
        // Here friction is a plain per-frame multiplier: 0.9 keeps 90% of the velocity every
        // frame, whatever the frame rate.
        velocity *= animations[animHandler.animationState].friction;
        currentTarget += velocity * animations[animHandler.animationState].movementAmount * Time.deltaTime;
    }

    void FixedUpdate()
    {
    }
}
