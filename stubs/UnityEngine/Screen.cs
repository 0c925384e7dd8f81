// Stand-in for the engine's Screen, Resolution, Cursor, Display and ScreenCapture: the window's
// settings held as set, from a fixed list of resolutions; nothing is shown, so a screenshot writes
// nothing.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        private static readonly Resolution[] s_Resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        /// <summary>The resolutions the monitor offers (a copy).</summary>
        public static Resolution[] resolutions => (Resolution[])s_Resolutions.Clone();

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreen = true;
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;

        internal static void Reset()
        {
            lockState = CursorLockMode.None;
            visible = true;
        }
    }

    public sealed class Display
    {
        /// <summary>The monitors: this machine shows one.</summary>
        public static Display[] displays { get; } = { new Display() };
    }

    public static class ScreenCapture
    {
        /// <summary>Saves what the screen shows as a PNG: nothing is shown here, so nothing is written.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
        }
    }
}
