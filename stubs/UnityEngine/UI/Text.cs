// Stand-in for UnityEngine.UI.Text: holds its string and font size.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        [field: SerializeField] public int fontSize { get; set; } = 14;
    }
}
