// Stand-in for the engine's UnityEngine.UI.Selectable: the interactable switch of a control, which
// the CanvasGroups above it can also turn off. A control sits on a RectTransform.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable() => m_Interactable && CanvasGroup.AllowsInteraction(transform);
    }
}
