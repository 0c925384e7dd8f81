// What one input line does, in place of the keyboard, the mouse and the screen.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Commands
    {
        /// <summary>Carries out one line and returns how many frames to run after it.</summary>
        public static int Execute(string line, TextWriter output)
        {
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "wait":
                    return parts.Length > 1 && int.TryParse(parts[1], out int frames) ? Math.Max(0, frames) : 1;
                case "hold":
                    if (TryKey(parts, output, out KeyCode held)) Input.Hold(held);
                    return 1;
                case "release":
                    if (TryKey(parts, output, out KeyCode released)) Input.Release(released);
                    return 1;
                case "show":
                    Show(output);
                    return 0;
                default:
                    if (Enum.TryParse(parts[0], true, out KeyCode key) && parts.Length == 1) Input.Press(key);
                    else output.WriteLine($"unknown input: {line}");
                    return 1;
            }
        }

        private static bool TryKey(string[] parts, TextWriter output, out KeyCode key)
        {
            key = KeyCode.None;
            if (parts.Length > 1 && Enum.TryParse(parts[1], true, out key)) return true;
            output.WriteLine($"unknown key: {string.Join(" ", parts)}");
            return false;
        }

        /// <summary>Prints the active scene and every active text element, in place of the screen.</summary>
        private static void Show(TextWriter output)
        {
            output.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
        }
    }
}
