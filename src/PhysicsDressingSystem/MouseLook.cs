/*
 * Turns the transform from mouse movement by keeping pitch (y) and yaw (x) as accumulated angles;
 * in superSmooth mode, mouse motion feeds decaying angular velocities instead of the angles.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class MouseLook : MonoBehaviour
    {
        float y = 0;
        float x = 0;

        float yVel = 0;
        float xVel = 0;

        public bool superSmooth;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Options)
            {
                return;
            }

            if (!superSmooth)
            {
                y += -Input.GetAxis("Mouse Y");
                // Pitch is held within ±90 so the view cannot flip over, while yaw is unbounded.
                y = Mathf.Clamp(y, -90, 90);

                x += Input.GetAxis("Mouse X");
            }
            else
            {
                yVel += -Input.GetAxis("Mouse Y")*0.01f;
                y = Mathf.Clamp(y, -90, 90);

                xVel += Input.GetAxis("Mouse X")*0.01f;

                // Each frame keeps 95% of the velocity, so a flick coasts and fades over many
                // frames.
                yVel *= 0.95f;
                xVel *= 0.95f;

                y += yVel;
                y = Mathf.Clamp(y, -90, 90);
                x += xVel;

            }

            transform.localEulerAngles = new Vector3(y, x, 0);
        }
    }
}
