// Stand-in for the engine's UnityEngine.RaycastHit: what a ray or sweep query found.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private readonly Vector3 m_Point;
        private readonly Vector3 m_Normal;
        private readonly float m_Distance;
        private readonly Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        public Vector3 point => m_Point;

        public Vector3 normal => m_Normal;

        public float distance => m_Distance;

        public Collider collider => m_Collider;

        /// <summary>The collider's attached Rigidbody, or null.</summary>
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;

        /// <summary>The transform of the body hit, or of the collider when it has no body.</summary>
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                if (body != null) return body.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }
}
