// Small builders for the UI objects the scenes and prefabs are made of (what a scene file holds).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Ui
    {
        public static GameObject Object(Transform parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>A plain (non-UI) object, as a 3D part of a scene.</summary>
        public static GameObject Plain(Transform parent, string name, Vector3 localPosition = default)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T Add<T>(Transform parent, string name) where T : Component => Object(parent, name).AddComponent<T>();

        public static TextMeshProUGUI Text(Transform parent, string name, string text = "")
        {
            TextMeshProUGUI label = Add<TextMeshProUGUI>(parent, name);
            label.text = text;
            return label;
        }

        /// <summary>A button with an image; a label text child only when one is given.</summary>
        public static Button Button(Transform parent, string name, string label = null)
        {
            Button button = Add<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            if (label != null) Text(button.transform, "Text", label);
            return button;
        }

        public static Image Image(Transform parent, string name)
        {
            return Add<Image>(parent, name);
        }

        public static Toggle Toggle(Transform parent, string name, bool isOn)
        {
            Toggle toggle = Add<Toggle>(parent, name);
            Image(toggle.transform, "Checkmark");
            toggle.isOn = isOn;
            return toggle;
        }

        /// <summary>A dropdown with its caption and its template list, whose "Content" child the code sizes.</summary>
        public static TMP_Dropdown Dropdown(Transform parent, string name)
        {
            TMP_Dropdown dropdown = Add<TMP_Dropdown>(parent, name);
            dropdown.captionText = Text(dropdown.transform, "Label");
            GameObject template = Object(dropdown.transform, "Template", false);
            GameObject viewport = Object(template.transform, "Viewport");
            ((RectTransform)Object(viewport.transform, "Content").transform).sizeDelta = new Vector2(160f, 28f);
            dropdown.template = (RectTransform)template.transform;
            return dropdown;
        }

        public static TMP_InputField InputField(Transform parent, string name, string text = "")
        {
            TMP_InputField field = Add<TMP_InputField>(parent, name);
            field.text = text;
            return field;
        }

        /// <summary>A curve through the given (time, value) pairs.</summary>
        public static AnimationCurve Curve(params float[] timeValuePairs)
        {
            var keys = new List<Keyframe>();
            for (int i = 0; i + 1 < timeValuePairs.Length; i += 2) keys.Add(new Keyframe(timeValuePairs[i], timeValuePairs[i + 1]));
            return new AnimationCurve(keys.ToArray());
        }

        /// <summary>A blank material (no art), named.</summary>
        public static Material Material(string name) => new Material((Shader)null) { name = name };
    }
}
