// Stand-in for the engine's UnityEngine.Input: key and mouse-button state that the host sets each
// frame, with pressed/released edges, and the axes the code reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_ReleaseAfterFrame = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>The pointer position in screen pixels, at first the screen's centre; the host may move it.</summary>
        public static Vector3 mousePosition { get; set; } = ScreenCentre;

        private static Vector3 ScreenCentre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        public static Vector2 mouseScrollDelta => new Vector2(0f, GetAxis("Mouse ScrollWheel"));

        // ---- what the host does ----

        /// <summary>Presses a key (or mouse button) for the next frame only.</summary>
        public static void Press(KeyCode key)
        {
            s_Held.Add(key);
            s_ReleaseAfterFrame.Add(key);
        }

        /// <summary>Holds a key down across frames until Release.</summary>
        public static void Hold(KeyCode key)
        {
            s_Held.Add(key);
            s_ReleaseAfterFrame.Remove(key);
        }

        public static void Release(KeyCode key) => s_Held.Remove(key);

        /// <summary>Sets a raw axis value (mouse movement, scroll) until changed.</summary>
        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;

        internal static void EndFrame()
        {
            s_HeldLastFrame.Clear();
            s_HeldLastFrame.UnionWith(s_Held);
            foreach (KeyCode key in s_ReleaseAfterFrame) s_Held.Remove(key);
            s_ReleaseAfterFrame.Clear();
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_HeldLastFrame.Clear();
            s_ReleaseAfterFrame.Clear();
            s_Axes.Clear();
            mousePosition = ScreenCentre;
        }

        // ---- what the code reads ----

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Held.Contains(key) && !s_HeldLastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_Held.Contains(key) && s_HeldLastFrame.Contains(key);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>"Horizontal" and "Vertical" come from the WASD and arrow keys; other axes are what was set.</summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.D, KeyCode.RightArrow) - KeyAxis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return KeyAxis(KeyCode.W, KeyCode.UpArrow) - KeyAxis(KeyCode.S, KeyCode.DownArrow);
                default:
                    return s_Axes.TryGetValue(axisName, out float value) ? value : 0f;
            }
        }

        private static float KeyAxis(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
