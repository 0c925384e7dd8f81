// Stand-in for the engine's UnityEngine.Random: a seedable generator shared by all callers.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Generator = new System.Random();

        public static void InitState(int seed) { s_Generator = new System.Random(seed); }

        public static float value => (float)s_Generator.NextDouble();

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max), or min when max is not above it.</summary>
        public static int Range(int min, int max) => max > min ? s_Generator.Next(min, max) : min;

        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
            }
        }

        public static Quaternion rotation => Quaternion.AngleAxis(Range(0f, 360f), onUnitSphere);
    }
}
