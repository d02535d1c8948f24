// Stand-in for UnityEngine.UI.Dropdown: its option list and selected value.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            [field: SerializeField] public string text { get; set; }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public List<OptionData> options => m_Options;
        /// <summary>
        /// Setting value here raises no onValueChanged and refreshes no caption, unlike Unity's
        /// Dropdown, which does both.
        /// </summary>
        public int value { get => m_Value; set => m_Value = System.Math.Max(0, System.Math.Min(value, m_Options.Count - 1)); }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
    }
}
