// Stand-in for the engine's UnityEngine.Joint and ConfigurableJoint with their limit and motion types:
// plain holders of their settings; joints are not solved (bodies move only by their own velocities).
using System;

namespace UnityEngine
{
    public enum ConfigurableJointMotion
    {
        Locked,
        Limited,
        Free
    }

    public enum JointProjectionMode
    {
        None,
        PositionAndRotation
    }

    [Serializable]
    public struct SoftJointLimit
    {
        private float m_Limit;

        public float limit
        {
            get { return m_Limit; }
            set { m_Limit = value; }
        }
    }

    [Serializable]
    public struct SoftJointLimitSpring
    {
        private float m_Spring;
        private float m_Damper;

        public float spring
        {
            get { return m_Spring; }
            set { m_Spring = value; }
        }

        public float damper
        {
            get { return m_Damper; }
            set { m_Damper = value; }
        }
    }

    public class Joint : Component
    {
        private Rigidbody m_ConnectedBody;
        private Vector3 m_Anchor;
        /// <summary>
        /// breakForce and breakTorque are only stored here, and nothing ever breaks the joint.
        /// Unity's physics removes a joint once the force or torque on it goes over these limits.
        /// </summary>
        private float m_BreakForce = float.PositiveInfinity;
        private float m_BreakTorque = float.PositiveInfinity;

        public Rigidbody connectedBody
        {
            get { return m_ConnectedBody; }
            set { m_ConnectedBody = value; }
        }

        public Vector3 anchor
        {
            get { return m_Anchor; }
            set { m_Anchor = value; }
        }

        public float breakForce
        {
            get { return m_BreakForce; }
            set { m_BreakForce = value; }
        }

        public float breakTorque
        {
            get { return m_BreakTorque; }
            set { m_BreakTorque = value; }
        }
    }

    public class ConfigurableJoint : Joint
    {
        /// <summary>
        /// The motion and limit settings are only held. Locked and Limited restrain nothing here,
        /// whereas Unity's physics solver keeps the joined bodies within them.
        /// </summary>
        private ConfigurableJointMotion m_XMotion = ConfigurableJointMotion.Free;
        private ConfigurableJointMotion m_YMotion = ConfigurableJointMotion.Free;
        private ConfigurableJointMotion m_ZMotion = ConfigurableJointMotion.Free;
        private ConfigurableJointMotion m_AngularXMotion = ConfigurableJointMotion.Free;
        private ConfigurableJointMotion m_AngularYMotion = ConfigurableJointMotion.Free;
        private ConfigurableJointMotion m_AngularZMotion = ConfigurableJointMotion.Free;
        private SoftJointLimit m_LinearLimit;
        private SoftJointLimit m_LowAngularXLimit;
        private SoftJointLimit m_HighAngularXLimit;
        private SoftJointLimit m_AngularYLimit;
        private SoftJointLimit m_AngularZLimit;
        private SoftJointLimitSpring m_LinearLimitSpring;
        private SoftJointLimitSpring m_AngularXLimitSpring;
        private SoftJointLimitSpring m_AngularYZLimitSpring;
        private JointProjectionMode m_ProjectionMode;

        public ConfigurableJointMotion xMotion
        {
            get { return m_XMotion; }
            set { m_XMotion = value; }
        }

        public ConfigurableJointMotion yMotion
        {
            get { return m_YMotion; }
            set { m_YMotion = value; }
        }

        public ConfigurableJointMotion zMotion
        {
            get { return m_ZMotion; }
            set { m_ZMotion = value; }
        }

        public ConfigurableJointMotion angularXMotion
        {
            get { return m_AngularXMotion; }
            set { m_AngularXMotion = value; }
        }

        public ConfigurableJointMotion angularYMotion
        {
            get { return m_AngularYMotion; }
            set { m_AngularYMotion = value; }
        }

        public ConfigurableJointMotion angularZMotion
        {
            get { return m_AngularZMotion; }
            set { m_AngularZMotion = value; }
        }

        public SoftJointLimit linearLimit
        {
            get { return m_LinearLimit; }
            set { m_LinearLimit = value; }
        }

        public SoftJointLimit lowAngularXLimit
        {
            get { return m_LowAngularXLimit; }
            set { m_LowAngularXLimit = value; }
        }

        public SoftJointLimit highAngularXLimit
        {
            get { return m_HighAngularXLimit; }
            set { m_HighAngularXLimit = value; }
        }

        public SoftJointLimit angularYLimit
        {
            get { return m_AngularYLimit; }
            set { m_AngularYLimit = value; }
        }

        public SoftJointLimit angularZLimit
        {
            get { return m_AngularZLimit; }
            set { m_AngularZLimit = value; }
        }

        public SoftJointLimitSpring linearLimitSpring
        {
            get { return m_LinearLimitSpring; }
            set { m_LinearLimitSpring = value; }
        }

        public SoftJointLimitSpring angularXLimitSpring
        {
            get { return m_AngularXLimitSpring; }
            set { m_AngularXLimitSpring = value; }
        }

        public SoftJointLimitSpring angularYZLimitSpring
        {
            get { return m_AngularYZLimitSpring; }
            set { m_AngularYZLimitSpring = value; }
        }

        public JointProjectionMode projectionMode
        {
            get { return m_ProjectionMode; }
            set { m_ProjectionMode = value; }
        }
    }
}
