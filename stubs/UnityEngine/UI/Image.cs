// Stand-in for UnityEngine.UI.Image: a sprite and a fill amount; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        public void SetNativeSize()
        {
            if (m_Sprite != null)
            {
                // Unlike Unity, skips the pixelsPerUnit scaling and leaves anchors alone.
                rectTransform.sizeDelta = m_Sprite.rect.size;
            }
        }
    }
}
