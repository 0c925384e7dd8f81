// Stand-in for the engine's UnityEngine.Mesh: vertex data held as set.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        internal Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector4[] m_Tangents = new Vector4[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = (Vector3[])value.Clone(); }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])m_Tangents.Clone(); }
            set { m_Tangents = (Vector4[])value.Clone(); }
        }
    }
}
