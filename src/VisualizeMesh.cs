/*
 * When the object is selected in the editor, draws every vertex of its shared mesh in world space
 * as a green sphere. Each vertex also gets a blue normal line and, when the mesh has tangents, a red tangent line, both half a
 * unit long. The filter and mesh are fetched once and cached.
 */
using UnityEngine;

public class VisualizeMesh : MonoBehaviour
{
    public float sphereRadius = 0.05f;
    
    MeshFilter mf;
    Mesh m;

    void OnDrawGizmosSelected()
    {
        if (!mf)
        {
            mf = GetComponent<MeshFilter>();
        }
        
        if (!mf) return;
        
        if (!m)
        {
            m = mf.sharedMesh;
        }

        if (!m) return;

        Vector3[] vertices = m.vertices;
        Vector3[] normals = m.normals;
        Vector4[] tangents = m.tangents;

        Matrix4x4 l = transform.localToWorldMatrix;
        // Normals go through the inverse transpose so they stay perpendicular under non-uniform
        // scale; tangents use the plain matrix.
        Matrix4x4 itl = l.inverse.transpose;

        for (int i = 0; i < vertices.Length; ++i)
        {
            Gizmos.color = Color.green;
            Vector3 v = l.MultiplyPoint3x4(vertices[i]);
            Gizmos.DrawSphere(v, sphereRadius);

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(v, v + itl.MultiplyVector(normals[i]) * 0.5f);

            if (i >= tangents.Length) continue;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(v, v + l.MultiplyVector(new Vector3(tangents[i].x, tangents[i].y, tangents[i].z)) * 0.5f);
        }
    }
}
