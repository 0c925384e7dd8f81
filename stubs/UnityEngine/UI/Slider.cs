// Stand-in for the engine's UnityEngine.UI.Slider: a value kept within minValue..maxValue (also when
// the bounds move); a new value fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged => m_OnValueChanged;

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value) return;
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            // Values are never rounded here, unlike Unity's slider, which rounds to whole numbers
            // when its wholeNumbers flag is set.
            float value = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == value) return;
            m_Value = value;
            m_OnValueChanged.Invoke(m_Value);
        }
    }
}
