/*
 * Plays recoil by stepping through an AnimationCurve and applying only the change in curve value
 * each frame, so the summed motion follows the curve's shape. AddRecoil installs the curve and
 * scales. Update then turns xRotation about world up and adds pitch to MouseYLook.rotation, which
 * clamps and applies it. Nothing runs until AddRecoil has been called.
 */
using UnityEngine;

namespace TABG
{
    public class CameraRecoil : MonoBehaviour
    {
        public Transform yRotation;
        public Transform xRotation;
        float counter;
        float lastValue;
        float speed = 1;
        AnimationCurve usedCurve;
        float deltaValue;
        float xRecoil;
        float yRecoil;
        bool hasCurve;
        // Start is called before the first frame update
        void Start()
        {
            mouseY = GetComponentInChildren<MouseYLook>();
        }

        // Update is called once per frame
        void Update()
        {
            if (!hasCurve)
                return;

            // Capping the step at 0.02 means one slow frame cannot jump over most of the curve.
            float deltatime = Mathf.Clamp(Time.deltaTime, 0, 0.02f);
            // The curve runs until 0.1 times speed past the last key's time.
            if (counter < usedCurve.keys[usedCurve.length - 1].time + 0.1f * speed)
            {
                counter += deltatime * speed;
                float value = usedCurve.Evaluate(counter);
                // Only the difference since the last sample is applied. Starting from
                // curve.Evaluate(0), the total equals the curve's end value minus its start value.
                deltaValue = value - lastValue;
                lastValue = value;
                xRotation.Rotate((Vector3.up * deltatime * xRecoil) * deltaValue, Space.World);
                mouseY.rotation += deltatime * yRecoil * deltaValue;
            }

        }

        MouseYLook mouseY;

        /// <summary>
        /// This replaces any recoil in progress and restarts from the curve's beginning.
        /// </summary>
        public void AddRecoil(Vector2 recoil, AnimationCurve curve, float recoulSpeed = 1)
        {

            // Dividing by 100 times smoothDeltaTime offsets the deltatime factor used in Update.
            // For example, at a steady 0.01 s frame the recoil is divided by 1.
            recoil /= 100 * Time.smoothDeltaTime;


            speed = recoulSpeed;
            counter = 0;
            lastValue = curve.Evaluate(0);
            usedCurve = curve;
            xRecoil = recoil.x * 30;
            // The sign is negated, so a positive recoil.y lowers the pitch value, and a lower
            // Euler x tilts the view upward.
            yRecoil = recoil.y * -30;
            hasCurve = true;
        }

    }
}
