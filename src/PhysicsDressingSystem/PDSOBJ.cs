/*
 * Marks a spawned prop and watches it until it settles, then calls Stop on every PDSO on the
 * object and switches itself off, so Stop runs once per prop.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class PDSOBJ : MonoBehaviour
    {
        public GameObject prefabObject;
        public int layer;
        public Rigidbody rig;

        private PDSO[] objectModifiers;

        float life;

        // Start is called before the first frame update
        void Start()
        {
            // Start runs the frame after spawning, so modifiers added right after AddComponent,
            // including a cluster child's root, are still collected.
            objectModifiers = GetComponents<PDSO>();
            rig = GetComponent<Rigidbody>();
        }

        // Update is called once per frame
        void Update()
        {
            life += Time.deltaTime;

            // Props that fall below -100 are removed from the list and destroyed.
            if (transform.position.y < -100)
            {
                PhysicsDressingSystem.Instance.DeleteObject(gameObject);
            }

            if (rig)
            {
                // A prop counts as settled when it is asleep, or when both speeds are under 0.5
                // after its first second, which gives fresh spawns time to get moving.
                if (rig.IsSleeping() || (rig.angularVelocity.magnitude < 0.5f && rig.velocity.magnitude < 0.5f && life > 1f))
                {
                    foreach (PDSO o in objectModifiers)
                    {
                        o.Stop();
                    }

                    enabled = false;
                }
            }

        }
    }
}
