// Stand-in for the engine's Graphics, ComputeShader, ComputeBuffer and Gizmos: values held; no
// graphics card runs here, so blits, dispatches and gizmo drawing do nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        /// <summary>Copies one texture into another on the graphics card: nothing renders here.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }
    }

    public sealed class ComputeShader : Object
    {
        private readonly List<string> m_Kernels = new List<string>();
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        /// <summary>The index of a kernel by name, given out in the order the kernels are asked for.</summary>
        public int FindKernel(string name)
        {
            int index = m_Kernels.IndexOf(name);
            if (index >= 0) return index;
            m_Kernels.Add(name);
            return m_Kernels.Count - 1;
        }

        public void SetInt(string name, int value) => m_Values[name] = value;
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public void SetFloats(string name, params float[] values) => m_Values[name] = values.Clone();
        public void SetVectorArray(string name, Vector4[] values) => m_Values[name] = values.Clone();
        public void SetTexture(int kernelIndex, string name, Texture texture) => m_Values[kernelIndex + "/" + name] = texture;
        public void SetBuffer(int kernelIndex, string name, ComputeBuffer buffer) => m_Values[kernelIndex + "/" + name] = buffer;

        /// <summary>Runs a kernel on the graphics card: nothing runs here.</summary>
        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ)
        {
        }
    }

    public sealed class ComputeBuffer : IDisposable
    {
        private Array m_Data;

        private readonly int m_Count;
        private readonly int m_Stride;

        public ComputeBuffer(int count, int stride)
        {
            m_Count = count;
            m_Stride = stride;
        }

        public void SetData(Array data) => m_Data = (Array)data.Clone();

        public void Dispose() => m_Data = null;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        // Gizmos are drawn in the editor's scene view only; there is none here.
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
