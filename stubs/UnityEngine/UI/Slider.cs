// Stand-in for UnityEngine.UI.Slider: a value clamped to its range, onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;

        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get => m_MinValue;
            set
            {
                m_MinValue = value;
                this.value = m_Value;
            }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        public float value
        {
            get => m_Value;
            set
            {
                // No wholeNumbers rounding and no handle or fill update here, unlike Unity's
                // Slider.
                float newValue = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value != newValue)
                {
                    m_Value = newValue;
                    onValueChanged.Invoke(newValue);
                }
            }
        }
    }
}
