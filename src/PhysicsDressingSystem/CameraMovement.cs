/*
 * Flies the camera with momentum: input adds to a velocity, drag shrinks that velocity every
 * frame, and the velocity moves the transform.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class CameraMovement : MonoBehaviour
    {
        public float movementMultiplier = 1f;
        public float drag = 0.85f;

        private Vector3 velocity;

        private GenericInputHandler inputHandler;


        private void Start()
        {
            inputHandler = GetComponent<GenericInputHandler>();
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 input = Vector3.zero;

            // Clamping the step to 0.1 s keeps one long frame from throwing the camera far.
            float dT = Mathf.Clamp(Time.deltaTime, 0f, 0.1f);

            if (MenuState.CurrentMenuState != MenuState.TABGMenuState.Options)
            {
                input = inputHandler.inputDirection;

                if (inputHandler.shift)
                {
                    input *= 5f;
                }
            }

            // Forward and right follow the camera's facing, while vertical uses world up; with
            // input z of 1 and dT of 0.02, velocity becomes 0.017 after drag and the step is 0.017
            // units.
            Vector3 dir = transform.forward * input.z + transform.right * input.x + Vector3.up * input.y;

            velocity += dir * dT;

            velocity *= drag;

            transform.position += velocity * dT * movementMultiplier*50f;
        }
    }
}
