// Stand-in for UnityEngine.UI.Toggle: a click switches it and raises onValueChanged.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                m_IsOn = !m_IsOn;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
