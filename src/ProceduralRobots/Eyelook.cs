/*
 * Moves an eye around its rest point with a damped spring, only within the plane facing the
 * parent's forward. Each frame, velocity gains some of the body's rigidbody motion and a pull
 * toward the target, or toward the rest point when there is no target. The resulting step is kept
 * within movementRadius of the rest point, and local z is pinned to defaultZ. FixedUpdate damps
 * velocity, so damping follows the physics rate rather than the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ProceduralRobots
{
	public class EyeLook : MonoBehaviour
	{
        public float movementRadius = 0.1f;
        Vector3 velocity;
        Vector3 targetPos;
        Rigidbody rig;
        /// <summary>
        /// Local rest position. Each frame it is converted through the parent, so the rest point
        /// follows the head.
        /// </summary>
        Vector3 startPos;
        float defaultZ = 0.03f;
        public Transform target;
        Player player;
        Transform parent;

        void Start()
        {
            rig = transform.root.GetComponentInChildren<Rigidbody>();
            startPos = transform.localPosition;
            player = transform.root.GetComponent<Player>();
            parent = transform.parent;
        }

        void Update()
        {
            {
                if (player)
                {
                    if (player.isSimplified)
                    {
                        return;
                    }
                }
            }


            // Body motion across the parent's forward drags the eye, making it lag behind sudden
            // movement.
            velocity += Vector3.ProjectOnPlane(rig.velocity, parent.forward) * Time.deltaTime * 2;

            if (target)
            {
                // The target pull is 50 per second and the rest pull is 100. For example, with a
                // 0.05 offset at deltaTime 0.02, velocity gains 0.05 toward a target or 0.1 toward
                // rest.
                velocity += (target.position - transform.position) * Time.deltaTime * 50;

            }
            else
            {
                velocity += (parent.TransformPoint(startPos) - transform.position) * Time.deltaTime * 100;
            }

            velocity = Vector3.ProjectOnPlane(velocity, parent.forward);
            

            var newPos = transform.position + (velocity * Time.deltaTime);

            // On leaving the radius, velocity is projected onto the plane normal to the direction
            // back to rest, which removes the inward and outward part. The step is then clamped
            // onto the radius.
            if(Vector3.Distance(parent.TransformPoint(startPos), newPos) > movementRadius)
            {
                velocity = Vector3.ProjectOnPlane(velocity, parent.TransformPoint(startPos) - newPos);
                newPos = transform.position + (velocity * Time.deltaTime);
                newPos = parent.TransformPoint(startPos) + Vector3.ClampMagnitude(newPos - parent.TransformPoint(startPos), movementRadius);
            }

            transform.position = newPos;

            transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y, defaultZ);
        }

        void FixedUpdate()
        {
            // Velocity keeps 70% per physics step.
            velocity *= 0.7f;
        }
    }
}
