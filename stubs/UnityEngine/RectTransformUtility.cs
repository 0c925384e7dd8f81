// Stand-in for the engine's UnityEngine.RectTransformUtility: a RectTransform's rectangle in whole
// pixels, from its anchors and size within its parents (the outermost one spans the screen).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
        {
            Vector2 size = Size(rectTransform);
            float width = Mathf.RoundToInt(size.x), height = Mathf.RoundToInt(size.y);
            return new Rect(Mathf.RoundToInt(-rectTransform.pivot.x * width), Mathf.RoundToInt(-rectTransform.pivot.y * height), width, height);
        }

        private static Vector2 Size(RectTransform t)
        {
            if (!(t.parent is RectTransform parent)) return new Vector2(Screen.width, Screen.height);
            Vector2 outer = Size(parent);
            return new Vector2(outer.x * (t.anchorMax.x - t.anchorMin.x) + t.sizeDelta.x,
                outer.y * (t.anchorMax.y - t.anchorMin.y) + t.sizeDelta.y);
        }
    }
}
