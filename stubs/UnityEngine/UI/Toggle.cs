// Stand-in for UnityEngine.UI.Toggle: a click switches it and raises onValueChanged.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;

        [field: SerializeField] public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn => m_IsOn;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any mouse button toggles here; Unity's Toggle ignores all but left clicks.
            if (IsActive() && IsInteractable())
            {
                m_IsOn = !m_IsOn;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
