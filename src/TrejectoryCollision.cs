/*
 * One recorded bounce: the path index where it fires, surface normal and spin.
 */
using System;
using UnityEngine;

[Serializable]
public class TrejectoryCollision
{
    public Vector3 rotationDirection;

    public Vector3 normal;

    public int collisionID = int.MaxValue;

    public TrejectoryCollision()
    {
    }
}
