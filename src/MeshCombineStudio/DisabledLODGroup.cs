/*
 * Data only: holds an LODGroup reference and a hidden MeshCombiner link.
 */
using UnityEngine;

namespace MeshCombineStudio
{
    public class DisabledLODGroup : MonoBehaviour
    {
        [HideInInspector]
        public MeshCombiner meshCombiner;

        public LODGroup lodGroup;
    }
}
