// The engine's own part (not an engine API): the contacts of the fixed step, plain. After the bodies
// have moved, each collider of a body is tested against the other live colliders (never against one
// under the same root, as the engine's joints keep connected parts apart); colliders within the
// contact offset of each other touch. Two non-trigger colliders, at least one on a non-kinematic body,
// touch: the non-kinematic bodies are pushed out along the penetration (two bodies share it by mass)
// and lose their velocity into the surface; then both get OnCollisionEnter on the first step of the
// touch, OnCollisionStay on each step after and OnCollisionExit when it ends. A trigger touching a
// body's collider sends OnTriggerEnter/Stay/Exit to both. No friction, restitution, joints,
// continuous detection or sleeping; of the project's layer matrix only its one rule that layer 28 (a
// weapon hung on the back) touches nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Contacts
    {
        /// <summary>How near two colliders count as touching (the engine's default contact offset), so that
        /// a touch does not flicker off and on while they move together.</summary>
        private const float ContactOffset = 0.01f;

        /// <summary>The layer that the project's layer settings let touch no other.</summary>
        private const int TouchesNothing = 28;

        private sealed class Entry
        {
            public Collider Collider;
            public Rigidbody Body;
            public Transform Root;
            public PhysicsShape Shape;
            public Bounds Box;
            public bool Dynamic;
        }

        /// <summary>The touches of the last step, by the pair of colliders (lower instance id first):
        /// whether the pair is a trigger pair.</summary>
        private static readonly Dictionary<(Collider, Collider), bool> s_Touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset() => s_Touching.Clear();

        /// <summary>Finds this step's touches, pushes the bodies apart and sends the messages.</summary>
        internal static void Solve()
        {
            var bodies = new List<Entry>();
            var statics = new List<Entry>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (!(c is Collider collider) || !collider.IsLive || go.layer == TouchesNothing) continue;
                    var entry = new Entry { Collider = collider, Body = collider.attachedRigidbody, Root = collider.transform.root };
                    entry.Dynamic = entry.Body != null && !entry.Body.isKinematic;
                    Reshape(entry);
                    (entry.Body != null ? bodies : statics).Add(entry);
                }
            }
            var all = new List<Entry>(bodies);
            all.AddRange(statics);

            var messages = new List<Action>();
            var touching = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < bodies.Count; i++)
            {
                Entry a = bodies[i];
                for (int j = i + 1; j < all.Count; j++)
                {
                    Entry b = all[j];
                    bool trigger = a.Collider.isTrigger || b.Collider.isTrigger;
                    if (!trigger && !a.Dynamic && !b.Dynamic) continue;
                    if (ReferenceEquals(a.Root, b.Root) || Apart(a.Box, b.Box)) continue;
                    float depth = PhysicsShape.Penetration(a.Shape, b.Shape, out Vector3 normal);
                    if (depth < -ContactOffset) continue;
                    var key = a.Collider.m_InstanceId < b.Collider.m_InstanceId ? (a.Collider, b.Collider) : (b.Collider, a.Collider);
                    bool first = !s_Touching.ContainsKey(key);
                    touching[key] = trigger;
                    if (trigger) messages.Add(() => Triggered(a, b, first ? "OnTriggerEnter" : "OnTriggerStay"));
                    else messages.Add(Touch(a, b, normal, depth, first ? "OnCollisionEnter" : "OnCollisionStay", all));
                }
            }

            foreach (var pair in s_Touching)
            {
                if (touching.ContainsKey(pair.Key) || !pair.Key.Item1.IsLive || !pair.Key.Item2.IsLive) continue;
                var ended = pair;
                messages.Add(() => Ended(ended.Key.Item1, ended.Key.Item2, ended.Value));
            }
            s_Touching.Clear();
            foreach (var pair in touching) s_Touching.Add(pair.Key, pair.Value);
            foreach (Action send in messages) send();
        }

        private static bool Apart(Bounds a, Bounds b)
        {
            Vector3 lowA = a.min, highA = a.max, lowB = b.min, highB = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (highA[i] + ContactOffset < lowB[i] || highB[i] + ContactOffset < lowA[i]) return true;
            }
            return false;
        }

        private static void Reshape(Entry entry)
        {
            entry.Shape = entry.Collider.WorldShape;
            entry.Box = entry.Shape.GetBounds();
        }

        /// <summary>Pushes a (moved along normal by depth to leave b) and b apart, takes their velocity
        /// into each other away (when they overlap, not when they are only within the contact offset),
        /// and gives back the sending of the two collision messages.</summary>
        private static Action Touch(Entry a, Entry b, Vector3 normal, float depth, string message, List<Entry> all)
        {
            float inverseA = a.Dynamic ? 1f / a.Body.mass : 0f, inverseB = b.Dynamic ? 1f / b.Body.mass : 0f;
            Vector3 velocityA = a.Dynamic ? a.Body.velocity : Vector3.zero, velocityB = b.Dynamic ? b.Body.velocity : Vector3.zero;
            Vector3 point = a.Shape.Center - normal * (a.Shape.Reach(normal) - depth);

            float approach = Vector3.Dot(velocityA - velocityB, normal);
            float impulse = approach < 0f && depth > 0f ? -approach / (inverseA + inverseB) : 0f;
            float total = inverseA + inverseB;
            depth = Math.Max(depth, 0f);
            if (a.Dynamic) Push(a.Body, normal * (depth * inverseA / total), normal * (impulse * inverseA), all);
            if (b.Dynamic) Push(b.Body, -normal * (depth * inverseB / total), -normal * (impulse * inverseB), all);

            var toA = new Collision(b.Collider, velocityB - velocityA, normal * impulse, new ContactPoint(point, normal));
            var toB = new Collision(a.Collider, velocityA - velocityB, -normal * impulse, new ContactPoint(point, -normal));
            return () =>
            {
                Engine.SendToBehaviours(Receiver(a.Collider), message, toA);
                Engine.SendToBehaviours(Receiver(b.Collider), message, toB);
            };
        }

        private static void Push(Rigidbody body, Vector3 offset, Vector3 velocityChange, List<Entry> all)
        {
            if (offset == Vector3.zero && velocityChange == Vector3.zero) return;
            body.position += offset;
            body.velocity += velocityChange;
            foreach (Entry entry in all)
            {
                if (ReferenceEquals(entry.Body, body)) Reshape(entry);
            }
        }

        /// <summary>Collision messages go to the object of the collider's body, or to the collider's own.</summary>
        private static GameObject Receiver(Collider collider)
        {
            Rigidbody body = collider.attachedRigidbody;
            return body != null ? body.gameObject : collider.gameObject;
        }

        /// <summary>A trigger message goes to each collider's object and to its body's object.</summary>
        private static void Triggered(Entry a, Entry b, string message)
        {
            TriggerTo(a.Collider, b.Collider, message);
            TriggerTo(b.Collider, a.Collider, message);
        }

        private static void TriggerTo(Collider self, Collider other, string message)
        {
            Engine.SendToBehaviours(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendToBehaviours(body.gameObject, message, other);
        }

        private static void Ended(Collider a, Collider b, bool trigger)
        {
            if (trigger)
            {
                TriggerTo(a, b, "OnTriggerExit");
                TriggerTo(b, a, "OnTriggerExit");
                return;
            }
            Engine.SendToBehaviours(Receiver(a), "OnCollisionExit", new Collision(b, Vector3.zero, Vector3.zero));
            Engine.SendToBehaviours(Receiver(b), "OnCollisionExit", new Collision(a, Vector3.zero, Vector3.zero));
        }
    }
}
