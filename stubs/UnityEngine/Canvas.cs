// Stand-in for the engine's UnityEngine.Canvas and CanvasGroup: a canvas draws nothing here; a
// canvas group holds its alpha and switches, which the UI stand-in honours: no interaction with,
// and no click reaching, what lies under a group that turns them off.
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

        /// <summary>Whether the groups on this transform and above let a pointer reach it.</summary>
        internal static bool ReachesRaycasts(Transform t) => Check(t, g => g.blocksRaycasts);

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
