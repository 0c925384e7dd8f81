/*
 * At start, adds a MeshCollider built from a mesh found under this object; the renderer and filter
 * are looked up separately.
 */
using UnityEngine;

public class AddMeshColliderToChildMesh : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        MeshCollider collider = GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<MeshCollider>();
        collider.sharedMesh = GetComponentInChildren<MeshFilter>().sharedMesh;
    }


}
