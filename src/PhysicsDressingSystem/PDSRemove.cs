/*
 * Erases props along the camera's aim with the right mouse button. The frame it is pressed deletes
 * the single object hit, and each later held frame may delete props inside a sphere around the hit
 * point, with a chance set by eraser strength. Deletion goes through the dressing system, so only
 * tracked props are removed.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class PDSRemove : MonoBehaviour
    {
        private PhysicsDressingSystem pds;
        private float counter;

        public AnimationCurve strengthCurve;

        // Start is called before the first frame update
        void Start()
        {
            pds = GetComponent<PhysicsDressingSystem>();   
        }

        // Update is called once per frame
        void Update()
        {
            if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Options)
            {
                return;
            }

            // The curve maps the strength option to a percentage; a curve value of 50 gives each
            // prop a 0.5 chance per frame.
            float eraserStrength = (float)strengthCurve.Evaluate(PDSOptions.eraserStrength) / 100f;

            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                RaycastHit hit;
                Ray ray = new Ray(transform.position, transform.forward);

                Physics.Raycast(ray, out hit, 500);

                if (hit.transform)
                {
                    pds.DeleteObject(hit.transform.gameObject);
                }
            }
            else if (Input.GetKey(KeyCode.Mouse1))
            {
                RaycastHit hit;
                Ray ray = new Ray(transform.position, transform.forward);

                Physics.Raycast(ray, out hit, 500);

                if (hit.transform)
                {
                    // The radius is eraserSize × 0.05, so a size of 20 gives a 1-unit sphere;
                    // colliders on child objects without PDSOBJ are passed over by DeleteObject.
                    Collider[] cols = Physics.OverlapSphere(hit.point, PDSOptions.eraserSize * 0.05f);
                    
                    foreach (Collider col in cols)
                    {
                        if (Random.value < eraserStrength)
                        {
                            pds.DeleteObject(col.gameObject);
                        }
                    }

                }
            }
        }
    }
}
