// What one input line does, in place of the keyboard, the mouse and the screen. A control is named by
// its GameObject's name (a copy's "(Clone)" left off), or by a path "A/B" (B with an ancestor named A),
// e.g. Item_VSync/Right.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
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
                case "event":
                    EventLine.Send(line, output);
                    return 1;
                case "set":
                    if (parts.Length < 3 || !Set(parts[1], parts[2].Trim())) output.WriteLine($"nothing to set: {line}");
                    return 1;
                case "mouse":
                    Move(line, output, "Mouse X", "Mouse Y");
                    return 0;
                case "scroll":
                    Move(line, output, "Mouse ScrollWheel");
                    return 0;
                case "drag":
                    if (parts.Length < 3 || !Drag(parts[1], parts[2].Trim())) output.WriteLine($"nothing to drag: {line}");
                    return 2;
                default:
                    if (IsKey(parts[0], out KeyCode key) && parts.Length == 1) Input.Press(key);
                    else output.WriteLine($"unknown input: {line}");
                    return 1;
            }
        }

        private static bool TryKey(string[] parts, TextWriter output, out KeyCode key)
        {
            key = KeyCode.None;
            if (parts.Length > 1 && IsKey(parts[1], out key)) return true;
            output.WriteLine($"unknown key: {string.Join(" ", parts)}");
            return false;
        }

        /// <summary>Whether the text names a key (a number such as 1 names none).</summary>
        private static bool IsKey(string name, out KeyCode key)
        {
            return Enum.TryParse(name, true, out key) && Enum.GetNames(typeof(KeyCode)).Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The pixels the pointer moves for one unit of the mouse axes (the engine's mouse axes
        /// give the pointer's move times their sensitivity, 0.1).</summary>
        private const float PixelsPerUnit = 10f;

        /// <summary>Sets the mouse axes to the line's numbers for one frame, runs it and sets them back to 0;
        /// the mouse's two axes move the pointer too, within the screen.</summary>
        private static void Move(string line, TextWriter output, params string[] axes)
        {
            string[] values = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
            var amounts = new float[axes.Length];
            for (int i = 0; i < axes.Length; i++)
            {
                if (values.Length != axes.Length || !float.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out amounts[i]))
                {
                    output.WriteLine($"unknown input: {line}");
                    return;
                }
            }
            for (int i = 0; i < axes.Length; i++) Input.SetAxis(axes[i], amounts[i]);
            if (axes.Length == 2)
            {
                Vector3 to = Input.mousePosition + new Vector3(amounts[0], amounts[1], 0f) * PixelsPerUnit;
                Input.mousePosition = new Vector3(Mathf.Clamp(to.x, 0f, Screen.width), Mathf.Clamp(to.y, 0f, Screen.height), 0f);
            }
            Engine.RunFrame();
            foreach (string axis in axes) Input.SetAxis(axis, 0f);
        }

        /// <summary>Presses the pointer on the UI object NAME, moves it onto TARGET and lets go: the enter,
        /// down and exit events on NAME, the enter event on TARGET (both found by name, or else by a text
        /// they show), then the left button down for a frame and up in the next, with the up event on NAME.</summary>
        private static bool Drag(string name, string target)
        {
            GameObject from = Pointed(name);
            if (from == null) return false;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            Send<IPointerEnterHandler>(from, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(from, h => h.OnPointerDown(data));
            Send<IPointerExitHandler>(from, h => h.OnPointerExit(data));
            Input.Press(KeyCode.Mouse0);
            GameObject to = Pointed(target);
            if (to == null) return false;
            Input.mousePosition = to.transform.position;
            Send<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
            data.hovered.Add(to);
            Send<IPointerUpHandler>(from, h => h.OnPointerUp(data));
            return true;
        }

        /// <summary>The active UI object that takes pointer events, by name or else by a text it shows
        /// (`_` for a space).</summary>
        private static GameObject Pointed(string name)
        {
            string shown = name.Replace('_', ' ');
            MonoBehaviour[] handlers = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(h => h is IEventSystemHandler && h.enabled).ToArray();
            MonoBehaviour found = handlers.FirstOrDefault(h => Named(h, name))
                ?? handlers.FirstOrDefault(h => h.GetComponentsInChildren<TMP_Text>().Any(t => t.enabled && t.text == shown));
            return found?.gameObject;
        }

        /// <summary>Sends a pointer event to the object's handlers; a handler's exception is logged, as the
        /// engine's event system does.</summary>
        private static void Send<T>(GameObject target, Action<T> handle) where T : IEventSystemHandler
        {
            foreach (T handler in target.GetComponents<MonoBehaviour>().OfType<T>())
            {
                try { handle(handler); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Whether the component's object has this name, or this path of names up its parents.</summary>
        private static bool Named(Component component, string name)
        {
            string[] path = name.Split('/');
            Transform at = component.transform;
            if (Plain(at.name) != path[path.Length - 1]) return false;
            for (int i = path.Length - 2; i >= 0; i--)
            {
                do at = at.parent; while (at != null && Plain(at.name) != path[i]);
                if (at == null) return false;
            }
            return true;
        }

        private static string Plain(string name) => name.Replace("(Clone)", "");

        private static IEnumerable<T> Find<T>(string name) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Where(c => Named(c, name));
        }

        /// <summary>Clicks the active, interactable button (or toggle) of that name, or else the button
        /// that shows that text (a list's cell).</summary>
        private static bool Click(string name)
        {
            if (Find<Button>(name).Any(b => b.Press())) return true;
            if (Find<Toggle>(name).Any(t => t.Press())) return true;
            return UnityEngine.Object.FindObjectsOfType<Button>()
                .Where(b => b.GetComponentsInChildren<TMP_Text>().Any(t => t.text == name))
                .Any(b => b.Press());
        }

        /// <summary>Types a text into the input field of that name and ends its edit.</summary>
        private static bool Type(string name, string text)
        {
            if (Find<TMP_InputField>(name).Any(f => f.EnterText(text))) return true;
            return Find<InputField>(name).Any(f => f.EnterText(text));
        }

        /// <summary>Moves the active, interactable slider to a value, picks a dropdown's option (by its
        /// text or index), or switches a toggle on or off.</summary>
        private static bool Set(string name, string value)
        {
            foreach (Slider slider in Find<Slider>(name).Where(Usable))
            {
                if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) return false;
                slider.value = number;
                return true;
            }
            foreach (TMP_Dropdown dropdown in Find<TMP_Dropdown>(name).Where(Usable))
            {
                int index = dropdown.options.FindIndex(o => o.text == value);
                if (index < 0 && !int.TryParse(value, out index)) return false;
                dropdown.value = index;
                return true;
            }
            foreach (Toggle toggle in Find<Toggle>(name).Where(Usable))
            {
                if (!bool.TryParse(value, out bool on)) return false;
                toggle.isOn = on;
                return true;
            }
            return false;
        }

        private static bool Usable(Selectable control) => control.IsActive() && control.IsInteractable();

        /// <summary>Prints the active scene, every active text element (name: text; parent/name where
        /// the name is not unique), the team mates' health bars, the gear each character wears, the world
        /// (WorldView) and the buttons that can be clicked, in place of the screen.</summary>
        private static void Show(TextWriter output)
        {
            output.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
            var texts = new List<(Component element, string text)>();
            texts.AddRange(UnityEngine.Object.FindObjectsOfType<TMP_Text>().Select(t => ((Component)t, t.text)));
            texts.AddRange(UnityEngine.Object.FindObjectsOfType<Text>().Select(t => ((Component)t, t.text)));
            texts.RemoveAll(t => string.IsNullOrEmpty(t.text));
            foreach ((Component element, string text) in texts)
            {
                bool unique = texts.Count(t => t.element.name == element.name) == 1;
                string name = unique || element.transform.parent == null ? element.name : element.transform.parent.name + "/" + element.name;
                output.WriteLine($"{name}: {string.Join(" ", text.Split('\n', StringSplitOptions.RemoveEmptyEntries))}");
            }
            // The health bars that show a given player's health (the team mates' portraits): the name beside it and its fill.
            foreach (HealthBarHandler health in UnityEngine.Object.FindObjectsOfType<HealthBarHandler>().Where(h => h.specificHP && h.bar != null))
            {
                string name = health.transform.parent?.GetComponentInChildren<TMP_Text>()?.text ?? health.name;
                output.WriteLine($"{name} health bar: {Mathf.RoundToInt(health.bar.fillAmount * 100)} %");
            }
            foreach (var worn in UnityEngine.Object.FindObjectsOfType<Gear>().GroupBy(g => g.GetComponentInParent<CharacterGearHandler>()).Where(w => w.Key != null))
            {
                output.WriteLine($"{worn.Key.name} wears: " + string.Join(", ", worn.Select(Describe).Distinct()));
            }
            WorldView.Show(output);
            IEnumerable<Selectable> clickable = UnityEngine.Object.FindObjectsOfType<Button>().Cast<Selectable>()
                .Concat(UnityEngine.Object.FindObjectsOfType<Toggle>()).Where(Usable);
            output.WriteLine("buttons: " + string.Join(", ", clickable.Select(c => Plain(c.name)).Distinct()));
        }

        /// <summary>A worn piece of gear: its name, and its colour when it wears another than its own.</summary>
        private static string Describe(Gear gear)
        {
            string name = Plain(gear.name);
            Material colour = gear.GetComponentInChildren<Renderer>()?.sharedMaterial;
            return colour == null || colour.name == name ? name : $"{name} ({colour.name})";
        }
    }
}
