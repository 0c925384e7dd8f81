// Stand-in for the engine's UnityEngine.Collision and ContactPoint: what a collision message carries.
// The fixed step's contacts (Contacts) build them, and so may a test that sends OnCollision* itself,
// with the public constructors below (not engine API).
using System;

namespace UnityEngine
{
    public struct ContactPoint
    {
        private Vector3 m_Point;
        private Vector3 m_Normal;

        /// <summary>Host/test: a contact at a world point with the surface normal there.</summary>
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            m_Point = point;
            m_Normal = normal;
        }

        public Vector3 point => m_Point;

        public Vector3 normal => m_Normal;
    }

    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly Vector3 m_RelativeVelocity;
        private readonly Vector3 m_Impulse;
        private readonly ContactPoint[] m_Contacts;

        /// <summary>Host/test: a collision with the other collider, at the given contacts.</summary>
        public Collision(Collider other, Vector3 relativeVelocity, Vector3 impulse, params ContactPoint[] contacts)
        {
            m_Collider = other;
            m_RelativeVelocity = relativeVelocity;
            m_Impulse = impulse;
            m_Contacts = contacts ?? Array.Empty<ContactPoint>();
        }

        /// <summary>The collider hit.</summary>
        public Collider collider => m_Collider;

        /// <summary>The Rigidbody hit (the collider's attached one), or null.</summary>
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;

        /// <summary>The body hit, or the collider when it has no body.</summary>
        public Component other => rigidbody != null ? (Component)rigidbody : m_Collider;

        /// <summary>The object of the collider hit.</summary>
        public GameObject gameObject => m_Collider != null ? m_Collider.gameObject : null;

        public Transform transform => m_Collider != null ? m_Collider.transform : null;

        public Vector3 relativeVelocity => m_RelativeVelocity;

        public Vector3 impulse => m_Impulse;

        /// <summary>Obsolete in the engine: the relative velocity.</summary>
        public Vector3 impactForceSum => m_RelativeVelocity;

        public ContactPoint[] contacts => m_Contacts;
    }
}
