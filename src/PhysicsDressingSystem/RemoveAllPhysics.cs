/*
 * Forwards to the scene's dressing system to strip every tracked prop's Rigidbody.
 */
using UnityEngine;

namespace PhysicsDressingSystem
{
    public class RemoveAllPhysics : MonoBehaviour
    {
        public void RemovePhysics()
        {
            PhysicsDressingSystem.Instance.RemovePhysics();
        }
    }
}
