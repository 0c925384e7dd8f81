/*
 * Sprays props from one unit in front of the camera while the left button is held and spawn mode 0
 * is chosen, one every 0.1 seconds.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class PDSSpray : MonoBehaviour
    {
        private PhysicsDressingSystem pds;

        private float rate = 0.1f, counter = 1f, spread = 0.1f;

        // Start is called before the first frame update
        void Start()
        {
            pds = GetComponent<PhysicsDressingSystem>();
        }

        // Update is called once per frame
        void Update()
        {
            if (PDSOptions.spawnType != 0)
            {
                return;
            }

            if (MenuState.CurrentMenuState == MenuState.TABGMenuState.Options)
            {
                return;
            }

            counter += Time.deltaTime;

            if (Input.GetKey(KeyCode.Mouse0) && counter > rate)
            {
                counter = 0;
                // The launch direction is forward bent by a random offset up to spread, then
                // normalised and scaled by sprayForce; VelocityChange makes the speed independent
                // of mass, and a spread of 0.1 strays at most about 6 degrees.
                pds.SpawnObjects(transform.position + transform.forward, Random.rotation, (transform.forward + Random.insideUnitSphere * spread).normalized * (float)PDSOptions.sprayForce, pds.selectedLayer);
            }
        }
    }
}
