// Stand-in for the engine's UnityEngine.QualitySettings and its enums: the settings held as set.
namespace UnityEngine
{
    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1,
        All = 2,
    }

    public enum ShadowResolution
    {
        Low = 0,
        Medium = 1,
        High = 2,
        VeryHigh = 3,
    }

    public enum ShadowmaskMode
    {
        Shadowmask = 0,
        DistanceShadowmask = 1,
    }

    /// <summary>
    /// These start at fixed values here, and setting them changes nothing else; in Unity they come
    /// from the active quality level and change rendering.
    /// </summary>
    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowmaskMode shadowmaskMode { get; set; } = ShadowmaskMode.DistanceShadowmask;
        public static int shadowCascades { get; set; } = 4;
        public static int vSyncCount { get; set; } = 1;

        internal static void Reset()
        {
            shadowDistance = 150f;
            shadowResolution = ShadowResolution.High;
            shadows = ShadowQuality.All;
            shadowmaskMode = ShadowmaskMode.DistanceShadowmask;
            shadowCascades = 4;
            vSyncCount = 1;
        }
    }
}
