/*
 * Copies angular limits from a serializable JointSettings into a ConfigurableJoint: minX and maxX
 * become the low and high X limits, and limitY and limitZ become the Y and Z limits.
 */
using System;
using UnityEngine;

[Serializable]
public class JointSettings
{
    [Header("X")]
    public float minX;

    public float maxX;

    [Header("Y")]
    public float limitY;

    [Header("z")]
    public float limitZ;
}

public static class JointUtilities
{
    public static void SetJointSettings(JointSettings settings, ConfigurableJoint jointToConfigure)
    {
        // A null joint is ignored without error.
        if (jointToConfigure == null)
        {
            return;
        }
        // SoftJointLimit is a struct, so each limit is read, changed and written back; editing the
        // returned copy alone would leave the joint unchanged. Other fields of each limit keep
        // their current values.
        SoftJointLimit lowAngularXLimit = jointToConfigure.lowAngularXLimit;
        lowAngularXLimit.limit = settings.minX;
        jointToConfigure.lowAngularXLimit = lowAngularXLimit;

        lowAngularXLimit = jointToConfigure.highAngularXLimit;
        lowAngularXLimit.limit = settings.maxX;
        jointToConfigure.highAngularXLimit = lowAngularXLimit;

        lowAngularXLimit = jointToConfigure.angularYLimit;
        lowAngularXLimit.limit = settings.limitY;
        jointToConfigure.angularYLimit = lowAngularXLimit;

        lowAngularXLimit = jointToConfigure.angularZLimit;
        lowAngularXLimit.limit = settings.limitZ;
        jointToConfigure.angularZLimit = lowAngularXLimit;
    }
}
