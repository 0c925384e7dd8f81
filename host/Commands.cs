// What one input line does, in place of the keyboard, the mouse and the screen.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
                case "click":
                    if (parts.Length < 2 || !Click(line.Substring(line.IndexOf(' ') + 1).Trim())) output.WriteLine($"nothing to click: {line}");
                    return 1;
                case "type":
                    if (parts.Length < 3 || !Type(parts[1], parts[2])) output.WriteLine($"nothing to type into: {line}");
                    return 1;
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

        /// <summary>Clicks the active, interactable button (or toggle) on the object of that name.</summary>
        private static bool Click(string name)
        {
            foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == name))
            {
                if (button.Press()) return true;
            }
            foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>().Where(t => t.name == name))
            {
                if (toggle.Press()) return true;
            }
            return false;
        }

        /// <summary>Types a text into the input field of that name and ends its edit.</summary>
        private static bool Type(string name, string text)
        {
            foreach (TMP_InputField field in UnityEngine.Object.FindObjectsOfType<TMP_InputField>().Where(f => f.name == name))
            {
                if (field.EnterText(text)) return true;
            }
            foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>().Where(f => f.name == name))
            {
                if (field.EnterText(text)) return true;
            }
            return false;
        }

        /// <summary>Prints the active scene and every active text element (name: text), in place of the screen.</summary>
        private static void Show(TextWriter output)
        {
            output.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
            foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            {
                if (!string.IsNullOrEmpty(text.text)) output.WriteLine($"{text.name}: {text.text}");
            }
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                if (!string.IsNullOrEmpty(text.text)) output.WriteLine($"{text.name}: {text.text}");
            }
        }
    }
}
