// Stand-in for TextMeshPro's TMPro.TMP_Text, TextMeshProUGUI and TextMeshPro: text elements that hold
// their text and look (colour, spacing); nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_characterSpacing;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float characterSpacing
        {
            get { return m_characterSpacing; }
            set { m_characterSpacing = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
