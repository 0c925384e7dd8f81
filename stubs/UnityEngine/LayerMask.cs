// Stand-in for the engine's UnityEngine.LayerMask: a bit mask of layers, with the project's layer names.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>The layer names of the project's settings, by layer number.</summary>
        private static readonly string[] s_LayerNames = BuildNames();

        private int m_Mask;

        /// <summary>
        /// These layer names are fixed in code, while Unity reads them from the project's layer
        /// settings.
        /// </summary>
        private static string[] BuildNames()
        {
            var names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[9] = "Map";
            names[12] = "Terrain";
            names[13] = "LocalPlayer";
            return names;
        }

        public static int NameToLayer(string layerName) => Array.IndexOf(s_LayerNames, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }
}
