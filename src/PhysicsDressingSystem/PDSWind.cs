/*
 * While V is held, this pushes every tracked prop sideways with a force taken from Perlin noise of
 * its x and z position. Two slow noise values drift the sampling offsets, so the pattern scrolls
 * and changes direction over time.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class PDSWind : MonoBehaviour
    {
        private PhysicsDressingSystem PDSSystem;

        public float scale = 10;
        public float strength = 1;
        public float scrollSpeed = 1;

        float offset1;
        float offset2;
        float offset3;

        // Start is called before the first frame update
        void Start()
        {
            PDSSystem = GetComponent<PhysicsDressingSystem>();
        }

        // Update is called once per frame
        void Update()
        {
            if (!Input.GetKey(KeyCode.V))
            {
                return;
            }

            // Perlin output lies near 0 to 1, so subtracting 0.5 centres each drift on zero and
            // lets the offsets move both ways.
            float angle1 = Mathf.PerlinNoise(Time.time * 0.1f, Time.time * 0.1f) - 0.5f;
            float angle2 = Mathf.PerlinNoise(Time.time * 0.13f, Time.time * 0.13f) - 0.5f;

            offset1 += scrollSpeed * Time.deltaTime * angle1;
            offset3 += scrollSpeed * Time.deltaTime * angle2;

            Vector3 dir = Vector3.zero;

            for (int i = 0; i < PDSSystem.allObjects.Count; i++)
            {
                // Entries can be destroyed props, or props whose Rigidbody RemovePhysics has taken
                // away.
                if (PDSSystem.allObjects[i] == null || PDSSystem.allObjects[i].rig == null)
                {
                    continue;
                }

                Rigidbody rig = PDSSystem.allObjects[i].rig;

                dir = new Vector3((Mathf.PerlinNoise((rig.position.x + offset1) * scale, (rig.position.x + offset1) * scale) - 0.5f), 0, (Mathf.PerlinNoise((rig.position.z + offset3) * scale, (rig.position.z + offset3) * scale) - 0.5f));

                // A second, broader octave is added, sampled at a fifth of the scale on one axis
                // and with half the drift, so each axis ranges about -1 to 1 before it is scaled
                // by 100 × strength.
                dir += new Vector3((Mathf.PerlinNoise((rig.position.x + offset1 * 0.5f) * scale*0.2f, (rig.position.x + offset1 * 0.5f) * scale) - 0.5f), 0, (Mathf.PerlinNoise((rig.position.z + offset3 * 0.5f) * scale * 0.2f, (rig.position.z + offset3 * 0.5f) * scale) - 0.5f));

                // The force is horizontal only, because the y component stays zero.
                rig.AddForce(dir * 100f * strength);
            }
        }
    }
}
