// Stand-in for UnityEngine.UI.ScrollRect: its content rect; no scrolling.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;

        public RectTransform content => m_Content;
    }
}
