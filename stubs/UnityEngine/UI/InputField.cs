// Stand-in for UnityEngine.UI.InputField: holds its text (shown in its Text child) and onEndEdit.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = "";
        [SerializeField] Text m_TextComponent;

        public SubmitEvent onEndEdit { get; } = new SubmitEvent();

        public string text
        {
            get => m_Text;
            // Stored unchecked; Unity also applies validation, character limit and onValueChanged.
            set
            {
                m_Text = value ?? "";
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = m_Text;
                }
            }
        }
    }
}
