// Stand-in for the engine's UnityEngine.EventSystems.EventSystem: the current event system and the
// selected object; a UI handler's exception is logged and the run goes on.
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
