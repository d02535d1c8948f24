// Stand-in for uGUI's GridLayoutGroup and AspectRatioFitter: they hold their settings; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        [SerializeField] int m_ConstraintCount = 2;

        [field: SerializeField] public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        [field: SerializeField] public Vector2 spacing { get; set; }
        [field: SerializeField] public Constraint constraint { get; set; }

        public int constraintCount
        {
            get => m_ConstraintCount;
            set => m_ConstraintCount = Mathf.Max(1, value);
        }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode
        {
            None,
            WidthControlsHeight,
            HeightControlsWidth,
            FitInParent,
            EnvelopeParent
        }

        /// <summary>
        /// Unity's fitter resizes its RectTransform whenever these change; this one never does.
        /// </summary>
        [field: SerializeField] public AspectMode aspectMode { get; set; }
        [field: SerializeField] public float aspectRatio { get; set; } = 1f;
    }
}
