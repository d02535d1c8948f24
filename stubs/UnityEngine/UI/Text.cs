// Stand-in for UnityEngine.UI.Text: holds its string and settings; preferred size is estimated from the text length.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        [field: SerializeField] public int fontSize { get; set; } = 14;
        [field: SerializeField] public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        [field: SerializeField] public bool supportRichText { get; set; } = true;
        [field: SerializeField] public bool resizeTextForBestFit { get; set; }
        [field: SerializeField] public HorizontalWrapMode horizontalOverflow { get; set; }

        string[] Lines => (supportRichText ? Regex.Replace(m_Text, "<[^>]*>", "") : m_Text).Split('\n');

        float LineWidth(string line) => line.Length * fontSize * 0.5f;

        public virtual float preferredWidth
        {
            get
            {
                float width = 0f;
                foreach (string line in Lines)
                {
                    width = Math.Max(width, LineWidth(line));
                }
                return width;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                float wrapWidth = horizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (string line in Lines)
                {
                    lines += wrapWidth > 0f ? Math.Max(1, (int)Math.Ceiling(LineWidth(line) / wrapWidth)) : 1;
                }
                return lines * fontSize;
            }
        }
    }
}
