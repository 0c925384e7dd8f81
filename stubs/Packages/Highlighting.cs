// Stand-in for the outline-highlighting package (HighlightingSystem): a highlighter that keeps the
// colour it was turned on with (nothing is drawn).
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        private Color m_Color;
        private bool m_On;

        /// <summary>Highlights the object for this frame in the colour given.</summary>
        public void On(Color color)
        {
            m_Color = color;
            m_On = true;
        }
    }
}
