// Stand-in for the atmospheric-haze package (DeepSky.Haze): the haze core, views, zones and their
// contexts as plain holders (the package's enums are in src/DeepSky/Haze/).
using System.Collections.Generic;
using UnityEngine;

namespace DeepSky.Haze
{
    public class DS_HazeContextItem
    {
        public float m_FogStartHeight;
        public Color m_FogAmbientColour;
        public Color m_FogLightColour;
        public float m_FogExtinctionScale;
    }

    public class DS_HazeContext
    {
        public List<DS_HazeContextItem> m_ContextItems = new List<DS_HazeContextItem>();
    }

    public class DS_HazeContextAsset : ScriptableObject
    {
    }

    public class DS_HazeCore : MonoBehaviour
    {
        /// <summary>The time of day the haze is drawn for.</summary>
        public float Time { get; set; }
    }

    public class DS_HazeView : MonoBehaviour
    {
        public DS_HazeContextAsset ContextAsset { get; set; }
        public bool OverrideContextAsset { get; set; }
    }

    public class DS_HazeZone : MonoBehaviour
    {
        public DS_HazeContext Context = new DS_HazeContext();
    }
}
