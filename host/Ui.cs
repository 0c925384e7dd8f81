// Small builders for the UI objects the scenes and prefabs are made of (what a scene file holds).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Ui
    {
        public static GameObject Object(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static T Add<T>(Transform parent, string name) where T : Component => Object(parent, name).AddComponent<T>();

        public static TextMeshProUGUI Text(Transform parent, string name, string text = "")
        {
            TextMeshProUGUI label = Add<TextMeshProUGUI>(parent, name);
            label.text = text;
            return label;
        }

        public static Button Button(Transform parent, string name, string label = null)
        {
            Button button = Add<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            Text(button.transform, "Text", label ?? name.ToUpperInvariant());
            return button;
        }
    }
}
