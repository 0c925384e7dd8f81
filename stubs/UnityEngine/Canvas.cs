// Stand-in for the engine's UnityEngine.Canvas and CanvasGroup: a canvas draws nothing here; a
// canvas group holds its alpha and switches, and the UI stand-in honours interactable: no
// interaction with what lies under a group that turns it off.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;

        /// <summary>Whether the groups on this transform and above allow interaction.</summary>
        internal static bool AllowsInteraction(Transform t) => Check(t, g => g.interactable);

        private static bool Check(Transform t, System.Func<CanvasGroup, bool> allows)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !allows(g)) return false;
                }
            }
            return true;
        }
    }
}
