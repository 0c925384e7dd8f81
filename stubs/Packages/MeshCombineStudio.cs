// Stand-in for the mesh-combining package (MeshCombineStudio): its components as empty bases (no
// meshes are combined).
using UnityEngine;

namespace MeshCombineStudio
{
    public class MeshCombiner : MonoBehaviour
    {
    }

    public class MCS_RemoveTris : MonoBehaviour
    {
    }
}
