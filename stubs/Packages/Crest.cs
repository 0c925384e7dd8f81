// Stand-in for the ocean package (Crest): the ocean component, its depth cache and the height query.
// No waves are simulated: the surface is flat at the ocean's sea level (its transform's height).
using UnityEngine;

namespace Crest
{
    public class OceanRenderer : MonoBehaviour
    {
        /// <summary>The enabled ocean, if any.</summary>
        public static OceanRenderer Instance { get; private set; }

        private void OnEnable()
        {
            Instance = this;
        }

        private void OnDisable()
        {
            if (Instance == this) Instance = null;
        }
    }

    /// <summary>Would render the sea-floor depth around itself; there is no rendering here.</summary>
    public class OceanDepthCache : MonoBehaviour
    {
        public void PopulateCache()
        {
        }
    }

    public class SampleHeightHelper
    {
        private Vector3 m_Position;

        public void Init(Vector3 position, float minimumLength)
        {
            m_Position = position;
        }

        /// <summary>The water's height at the position given to Init; false when there is no ocean.</summary>
        public bool Sample(ref float height)
        {
            if (OceanRenderer.Instance == null) return false;
            height = OceanRenderer.Instance.transform.position.y;
            return true;
        }
    }
}
