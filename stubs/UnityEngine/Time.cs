// Stand-in for the engine's UnityEngine.Time: game and real time that advance with the frames.
namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is the plain deltaTime of the frame, unlike Unity, which smooths it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        private static float s_FrameDelta;

        internal static void BeginFrame(float realDelta)
        {
            frameCount++;
            unscaledDeltaTime = realDelta;
            unscaledTime += realDelta;
            s_FrameDelta = realDelta * s_TimeScale;
            deltaTime = s_FrameDelta;
            time += s_FrameDelta;
        }

        /// <summary>Inside FixedUpdate, deltaTime is the fixed step.</summary>
        internal static void BeginFixedStep()
        {
            fixedTime += fixedDeltaTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            deltaTime = s_FrameDelta;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = s_FrameDelta = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
