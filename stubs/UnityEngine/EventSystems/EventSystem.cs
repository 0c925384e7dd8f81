// Stand-in for the engine's UnityEngine.EventSystems.EventSystem: the current event system and the
// selected object. Host-only (not engine API): Click sends a pointer click to an object's handlers,
// as the engine does when the mouse clicks it; a handler's exception is logged and the run goes on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_Selecting;

        public static EventSystem current
        {
            get
            {
                // A system left over from before the host reset the engine is in no scene any more.
                s_Systems.RemoveAll(s => !GameObject.SceneObjects().Contains(s.gameObject));
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        public bool alreadySelecting => m_Selecting;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_Selecting)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_Selecting = true;
            m_CurrentSelected = selected;
            m_Selecting = false;
        }

        protected virtual void OnEnable() => s_Systems.Add(this);

        protected virtual void OnDisable() => s_Systems.Remove(this);

        /// <summary>Host-only: clicks an object with a mouse button, as the engine does when the mouse
        /// clicks it: pointer enter, down and click go each to the nearest object from it upwards that
        /// handles them. Nothing reaches an inactive object or one under a CanvasGroup that blocks no
        /// raycasts. Returns whether a handler took the click.</summary>
        public static bool Click(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            if (target == null || !target.activeInHierarchy || !CanvasGroup.ReachesRaycasts(target.transform)) return false;
            var data = new PointerEventData(current) { button = button };
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            return Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        private static bool Send<T>(GameObject target, Action<T> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (!(c is T handler) || c is Behaviour b && !b.isActiveAndEnabled) continue;
                    handled = true;
                    Guarded(() => call(handler));
                }
                if (handled) return true;
            }
            return false;
        }

        /// <summary>Runs a UI action the engine dispatches itself: an exception is logged, not thrown.</summary>
        internal static void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
