/*
 * Reacts to a prop touching colliders that have no Rigidbody: the first such contact applies
 * targetDrag once, and with killOnTerrain set, touching an object on physics layer 12 deletes the
 * prop.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class PDSOCollisionChecker : MonoBehaviour
    {
        public float targetDrag;

        private Rigidbody rig;

        public bool killOnTerrain;

        private bool hasSetDrag = false;

        // Start is called before the first frame update
        void Start()
        {
            rig = GetComponent<Rigidbody>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnCollisionEnter(Collision collision)
        {
            // Contact with other props or any Rigidbody is ignored, so landing on a stack does not
            // count as landing.
            if (collision.rigidbody)
            {
                return;
            }

            if (!hasSetDrag)
            {
                rig.drag = targetDrag;
                rig.angularDrag = targetDrag;

                hasSetDrag = true;
            }

            if (killOnTerrain && collision.gameObject.layer == 12)
            {
                PhysicsDressingSystem.Instance.DeleteObject(gameObject);
            }
        }
    }
}
