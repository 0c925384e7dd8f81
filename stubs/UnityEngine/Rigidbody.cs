// Stand-in for the engine's UnityEngine.Rigidbody: a body that keeps its values and is moved by the
// fixed step (Physics.Simulate). As in the engine, forces and torques added between steps are gathered
// and change the velocities at the next fixed step, by ForceMode: Force F*dt/m, Acceleration a*dt,
// Impulse F/m, VelocityChange v (torques alike, through the inertia tensor). MovePosition/MoveRotation
// take effect at the next step. Kinematic bodies and bodies on inactive objects take no forces.
// Centre of mass and inertia tensor come from the attached colliders' boxes unless set.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public class Rigidbody : Component
    {
        private const float SleepThreshold = 0.005f;

        private float m_Mass = 1f;
        private float m_Drag;
        private float m_AngularDrag = 0.05f;
        private bool m_UseGravity = true;
        private bool m_IsKinematic;
        private float m_MaxAngularVelocity = 7f;
        private float m_MaxDepenetrationVelocity = 1e32f;
        private RigidbodyConstraints m_Constraints;
        private RigidbodyInterpolation m_Interpolation;
        private Vector3 m_CenterOfMass;
        private bool m_CenterOfMassSet;
        private Vector3 m_InertiaTensor = Vector3.one;
        private bool m_InertiaTensorSet;

        [NonSerialized] private Vector3 m_Velocity;
        [NonSerialized] private Vector3 m_AngularVelocity;
        [NonSerialized] private bool m_Sleeping;
        // What was added since the last step, by kind: forces (per mass and step), accelerations
        // (per step), impulses (per mass) and velocity changes; the same for torques.
        [NonSerialized] private Vector3 m_Force, m_Acceleration, m_Impulse, m_VelocityChange;
        [NonSerialized] private Vector3 m_Torque, m_AngularAcceleration, m_AngularImpulse, m_AngularVelocityChange;
        [NonSerialized] private Vector3? m_MoveTo;
        [NonSerialized] private Quaternion? m_TurnTo;

        // ---- values ----

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1e-7f); }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = Math.Max(value, 0f); }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = Math.Max(value, 0f); }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public float maxAngularVelocity
        {
            get { return m_MaxAngularVelocity; }
            set { m_MaxAngularVelocity = value; }
        }

        public float maxDepenetrationVelocity
        {
            get { return m_MaxDepenetrationVelocity; }
            set { m_MaxDepenetrationVelocity = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public RigidbodyInterpolation interpolation
        {
            get { return m_Interpolation; }
            set { m_Interpolation = value; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; m_Sleeping = false; }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; m_Sleeping = false; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>Relative to the body's position and rotation (not scaled).</summary>
        public Vector3 centerOfMass
        {
            get { return m_CenterOfMassSet ? m_CenterOfMass : Quaternion.Inverse(rotation) * (ColliderBox().center - position); }
            set { m_CenterOfMass = value; m_CenterOfMassSet = true; }
        }

        public void ResetCenterOfMass() => m_CenterOfMassSet = false;

        public Vector3 worldCenterOfMass => position + rotation * centerOfMass;

        /// <summary>The diagonal of the inertia tensor in the body's axes: from the colliders' box unless set.</summary>
        public Vector3 inertiaTensor
        {
            get
            {
                if (m_InertiaTensorSet) return m_InertiaTensor;
                Bounds box = ColliderBox();
                if (box.size == Vector3.zero) return Vector3.one;
                Vector3 s = box.size;
                float k = m_Mass / 12f;
                return new Vector3(k * (s.y * s.y + s.z * s.z), k * (s.x * s.x + s.z * s.z), k * (s.x * s.x + s.y * s.y));
            }
            set { m_InertiaTensor = value; m_InertiaTensorSet = true; }
        }

        public bool IsSleeping() => m_Sleeping;

        /// <summary>The box around this body's live colliders, in the body's axes (centre given in world space).</summary>
        private Bounds ColliderBox()
        {
            Quaternion toLocal = Quaternion.Inverse(rotation);
            Vector3 origin = position;
            bool any = false;
            var box = new Bounds(Vector3.zero, Vector3.zero);
            foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
            {
                if (!c.IsLive || c.attachedRigidbody != this) continue;
                PhysicsShape shape = c.WorldShape;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 local = shape.IsSphere
                        ? toLocal * (shape.Center - origin) + shape.Radius * PhysicsShape.CornerSign(i)
                        : toLocal * (shape.Corner(i) - origin);
                    if (!any) box = new Bounds(local, Vector3.zero);
                    else box.Encapsulate(local);
                    any = true;
                }
            }
            return new Bounds(origin + rotation * box.center, box.size);
        }

        // ---- forces ----

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!TakesForces) return;
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_Force += force; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: m_Impulse += force; break;
                default: m_VelocityChange += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(rotation * force, mode);

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!TakesForces) return;
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_Torque += torque; break;
                case ForceMode.Acceleration: m_AngularAcceleration += torque; break;
                case ForceMode.Impulse: m_AngularImpulse += torque; break;
                default: m_AngularVelocityChange += torque; break;
            }
        }

        /// <summary>The force, and the torque it makes about the centre of mass.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        /// <summary>Pushes from the explosion towards the nearest point of the body's colliders (its centre of
        /// mass if it has none or the explosion is inside), falling off linearly to nothing at the radius
        /// (a radius of 0 gives the full force anywhere); upwardsModifier lowers the explosion's apparent
        /// position for the direction only.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 point = worldCenterOfMass;
            float nearest = float.PositiveInfinity;
            foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
            {
                if (!c.IsLive || c.attachedRigidbody != this) continue;
                Vector3 p = c.ClosestPoint(explosionPosition);
                float d = (p - explosionPosition).sqrMagnitude;
                if (d < nearest) { nearest = d; point = p; }
            }
            if (nearest < 1e-12f) point = worldCenterOfMass;
            float distance = Vector3.Distance(point, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = (point - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForceAtPosition(direction * (explosionForce * scale), point, mode);
        }

        public void MovePosition(Vector3 position) => m_MoveTo = position;

        public void MoveRotation(Quaternion rot) => m_TurnTo = rot;

        private bool TakesForces => !m_IsKinematic && gameObject != null && gameObject.activeInHierarchy;

        // ---- the fixed step ----

        /// <summary>One fixed step: gathered forces, gravity and drag change the velocities (frozen axes
        /// stay still), then the velocities move and turn the body and its transform.</summary>
        internal void Step(float dt, Vector3 gravity)
        {
            if (m_MoveTo.HasValue) position = m_MoveTo.Value;
            if (m_TurnTo.HasValue) rotation = m_TurnTo.Value;
            m_MoveTo = null;
            m_TurnTo = null;
            if (m_IsKinematic)
            {
                ClearForces();
                return;
            }
            m_Velocity += (m_Force / m_Mass + m_Acceleration) * dt + m_Impulse / m_Mass + m_VelocityChange;
            if (m_UseGravity) m_Velocity += gravity * dt;
            m_Velocity /= 1f + m_Drag * dt;

            Vector3 torque = m_Torque * dt + m_AngularImpulse;
            if (torque != Vector3.zero)
            {
                Quaternion r = rotation;
                Vector3 local = Quaternion.Inverse(r) * torque, inertia = inertiaTensor;
                m_AngularVelocity += r * new Vector3(Divide(local.x, inertia.x), Divide(local.y, inertia.y), Divide(local.z, inertia.z));
            }
            m_AngularVelocity += m_AngularAcceleration * dt + m_AngularVelocityChange;
            m_AngularVelocity /= 1f + m_AngularDrag * dt;
            if (m_AngularVelocity.magnitude > m_MaxAngularVelocity) m_AngularVelocity = m_AngularVelocity.normalized * m_MaxAngularVelocity;
            ClearForces();

            for (int i = 0; i < 3; i++)
            {
                if (((int)m_Constraints & (2 << i)) != 0) m_Velocity[i] = 0f;
                if (((int)m_Constraints & (16 << i)) != 0) m_AngularVelocity[i] = 0f;
            }

            position += m_Velocity * dt;
            float speed = m_AngularVelocity.magnitude;
            if (speed > 0f) rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, m_AngularVelocity) * rotation;
            m_Sleeping = 0.5f * (m_Velocity.sqrMagnitude + m_AngularVelocity.sqrMagnitude) < SleepThreshold;
        }

        private static float Divide(float value, float by) => by > 0f ? value / by : 0f;

        private void ClearForces()
        {
            m_Force = m_Acceleration = m_Impulse = m_VelocityChange = Vector3.zero;
            m_Torque = m_AngularAcceleration = m_AngularImpulse = m_AngularVelocityChange = Vector3.zero;
        }
    }
}
