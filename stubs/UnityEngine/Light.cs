// Stand-in for the engine's UnityEngine.Light (with its enums) and RenderSettings: the lighting
// values held as set; nothing is lit.
namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2,
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
    }

    public static class RenderSettings
    {
        /// <summary>
        /// These start at their default values and are only stored, whereas Unity takes them from
        /// the scene's lighting settings.
        /// </summary>
        public static bool fog { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }

        internal static void Reset()
        {
            fog = false;
            ambientSkyColor = ambientEquatorColor = ambientGroundColor = default(Color);
        }
    }
}
