// Stand-in for the engine's UnityEngine.Vector4: a 4D vector (shader values).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector4, no == operator is declared here.
    /// </summary>
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static implicit operator Vector3(Vector4 v) => new Vector3(v.x, v.y, v.z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }
}
