/*
 * While the left mouse button is held and spawn mode 1 is chosen, this aims a ray from the camera
 * and drops props from high above the point it hits, at a fixed rate, through the dressing system
 * on the same object.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class PDSDrop : MonoBehaviour
    {
        private PhysicsDressingSystem pds;

        private float counter = 1f, rate = 0.03f, spread = 0.1f;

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

            if (PDSOptions.spawnType != 1)
            {
                return;
            }

            counter += Time.deltaTime;

            // The counter starts at 1, so the first click spawns at once; it resets only after a
            // hit, so a miss tries again next frame.
            if (Input.GetKey(KeyCode.Mouse0) && counter > rate)
            {
                RaycastHit hit;
                Ray ray = new Ray(transform.position, transform.forward);

                Physics.Raycast(ray, out hit, 500);

                if (hit.transform)
                {
                    counter = 0;
                    // Props start 50 units above the hit, scattered within a sphere of radius
                    // dropSize × 0.5, with no initial velocity.
                    pds.SpawnObjects(hit.point + Vector3.up*50f + Random.insideUnitSphere * (float)PDSOptions.dropSize*0.5f, Random.rotation, Vector3.zero, pds.selectedLayer);
                }

            }
        }
    }
}
