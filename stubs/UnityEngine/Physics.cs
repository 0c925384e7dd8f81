// Stand-in for the engine's UnityEngine.Physics: the fixed step and the scene queries. The step moves
// every Rigidbody on an active scene object (Rigidbody.Step), then solves the contacts (Contacts). The
// queries test the enabled colliders of active scene objects in their world shapes (PhysicsShape), keep
// those whose layer is in the mask (1 << layer) and leave out triggers when asked to. As in the engine:
// a ray or single sphere cast does not hit a collider it starts inside; SphereCastAll reports those with
// distance 0, point zero and the normal against the sweep; RaycastAll/SphereCastAll give their hits in
// no particular order (scene order).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public static class Physics
    {
        private const int AllLayers = ~0;
        private const int DefaultRaycastLayers = ~(1 << 2);
        private static readonly Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>One fixed step of the simulation.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Rigidbody body && !body.m_Destroyed) body.Step(deltaTime, s_Gravity);
                }
            }
            Contacts.Solve();
        }

        /// <summary>The live colliders of the scene that a query with this mask and trigger rule sees.</summary>
        private static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
        {
            bool hitTriggers = triggers != QueryTriggerInteraction.Ignore;
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Collider collider && collider.IsLive && (hitTriggers || !collider.isTrigger)) yield return collider;
                }
            }
        }

        // ---- rays ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>The nearest hit along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits.ToArray();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (c.WorldShape.Raycast(ray.origin, ray.direction, maxDistance, out float distance, out Vector3 normal))
                {
                    hits.Add(new RaycastHit(c, ray.GetPoint(distance), normal, distance));
                }
            }
            return hits.ToArray();
        }

        // ---- sphere sweeps ----

        /// <summary>The nearest hit of a sphere swept along the ray; colliders it starts in are not hit.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Sweep(ray, radius, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Sweep(ray, radius, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();
        }

        private static List<RaycastHit> Sweep(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers, bool withStartingOverlaps)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits;
            foreach (Collider c in Candidates(layerMask, triggers))
            {
                if (!c.WorldShape.SphereCast(ray.origin, ray.direction, radius, maxDistance, out float distance, out Vector3 point, out Vector3 normal, out bool startsInside)) continue;
                if (!startsInside) hits.Add(new RaycastHit(c, point, normal, distance));
                else if (withStartingOverlaps) hits.Add(new RaycastHit(c, Vector3.zero, -ray.direction, 0f));
            }
            return hits;
        }

        private static bool Nearest(IList<RaycastHit> hits, out RaycastHit nearest)
        {
            nearest = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in hits)
            {
                if (found && hit.distance >= nearest.distance) continue;
                nearest = hit;
                found = true;
            }
            return found;
        }

        // ---- overlaps ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlap(PhysicsShape.Sphere(position, radius), layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlap(PhysicsShape.Box(center, orientation, halfExtents), layerMask, queryTriggerInteraction);
        }

        private static Collider[] Overlap(PhysicsShape shape, int layerMask, QueryTriggerInteraction triggers)
        {
            var found = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, triggers))
            {
                if (PhysicsShape.Overlap(shape, c.WorldShape)) found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>Whether the two colliders, placed at the given poses, overlap; if so the shortest way
        /// (direction, distance) to move the first out of the second.</summary>
        public static bool ComputePenetration(Collider colliderA, Vector3 positionA, Quaternion rotationA, Collider colliderB, Vector3 positionB, Quaternion rotationB, out Vector3 direction, out float distance)
        {
            distance = PhysicsShape.Penetration(colliderA.ShapeAt(positionA, rotationA), colliderB.ShapeAt(positionB, rotationB), out direction);
            if (distance > 0f) return true;
            direction = Vector3.zero;
            distance = 0f;
            return false;
        }
    }
}
