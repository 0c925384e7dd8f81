/*
 * Picks the animation state each frame from sibling player components, in strict priority: dead,
 * seated, down, prone, airborne for over 0.4 seconds, crouching, then moving or idle.
 */
using UnityEngine;

public class SetAnimationByInput : MonoBehaviour
{
    private InputHandler input;
    private AnimationHandler anim;
    private StandingDataHandler standingData;
    private Sitting sitting;
    private PlayerDeath death;

    private void Start()
    {
        anim = GetComponent<AnimationHandler>();
        death = GetComponent<PlayerDeath>();
        input = GetComponent<InputHandler>();
        sitting = GetComponent<Sitting>();
        standingData = GetComponent<StandingDataHandler>();
    }

    private void Update()
    {
        // Death is checked before sitting, so a dead seated player gets -2.
        if (death.dead)
        {
            anim.animationState = -2;
        }
        else if (sitting.isSeated)
        {
            anim.animationState = -1;
        }
        else if (death.isDown)
        {
            anim.animationState = 7;
        }
        else if (input.isProne)
        {
            anim.animationState = 5;
        }
        else if (standingData.sinceGrounded > 0.4)
        {
            anim.animationState = 3;
        }
        else if (input.isCrouching)
        {
            anim.animationState = 6;
        }
        else if (input.inputMovementDirection.magnitude > 0.1f)
        {
            if (input.isSpringting)
            {
                anim.animationState = 1;
            }
            else if (input.isStrafing || input.isWalkingBackward)
            {
                anim.animationState = 4;
            }
            else
            {
                anim.animationState = 2;
            }
        }
        else
        {
            anim.animationState = 0;
        }
    }
}
