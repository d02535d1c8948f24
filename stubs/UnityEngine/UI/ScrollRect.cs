// Stand-in for UnityEngine.UI.ScrollRect: normalized positions from the content and viewport rects; no dragging or inertia.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        Vector2 m_PrevPosition;

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public RectTransform viewport
        {
            get => m_Viewport;
            set => m_Viewport = value;
        }

        [field: SerializeField] public bool horizontal { get; set; } = true;
        [field: SerializeField] public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => GetNormalizedPosition(0);
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => GetNormalizedPosition(1);
            set => SetNormalizedPosition(value, 1);
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        static void WorldBounds(RectTransform rt, out Vector2 min, out Vector2 size)
        {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            min = Vector2.Min(corners[0], corners[2]);
            size = Vector2.Max(corners[0], corners[2]) - min;
        }

        static float Axis(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        float GetNormalizedPosition(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            WorldBounds(m_Content, out Vector2 contentMin, out Vector2 contentSize);
            WorldBounds(ViewRect, out Vector2 viewMin, out Vector2 viewSize);
            float hidden = Axis(contentSize, axis) - Axis(viewSize, axis);
            if (hidden <= 0f)
            {
                return Axis(viewMin, axis) > Axis(contentMin, axis) ? 1f : 0f;
            }
            return (Axis(viewMin, axis) - Axis(contentMin, axis)) / hidden;
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            WorldBounds(m_Content, out Vector2 contentMin, out Vector2 contentSize);
            WorldBounds(ViewRect, out Vector2 viewMin, out Vector2 viewSize);
            float hidden = Axis(contentSize, axis) - Axis(viewSize, axis);
            float delta = Axis(viewMin, axis) - value * hidden - Axis(contentMin, axis);
            Vector3 position = m_Content.position;
            if (axis == 0)
            {
                position.x += delta;
            }
            else
            {
                position.y += delta;
            }
            m_Content.position = position;
        }

        protected virtual void LateUpdate()
        {
            Vector2 position = normalizedPosition;
            if (position != m_PrevPosition)
            {
                m_PrevPosition = position;
                onValueChanged.Invoke(position);
            }
        }
    }
}
