// Stand-in for uGUI's layout components (layout groups, fitters, LayoutElement, masks): they hold their settings; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [field: SerializeField] public TextAnchor childAlignment { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [field: SerializeField] public float spacing { get; set; }
        [field: SerializeField] public bool childForceExpandWidth { get; set; } = true;
        [field: SerializeField] public bool childForceExpandHeight { get; set; } = true;
        [field: SerializeField] public bool childControlWidth { get; set; } = true;
        [field: SerializeField] public bool childControlHeight { get; set; } = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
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

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        [field: SerializeField] public FitMode horizontalFit { get; set; }
        [field: SerializeField] public FitMode verticalFit { get; set; }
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

        [field: SerializeField] public AspectMode aspectMode { get; set; }
        [field: SerializeField] public float aspectRatio { get; set; } = 1f;
    }

    public class LayoutElement : UIBehaviour
    {
        [field: SerializeField] public bool ignoreLayout { get; set; }
        [field: SerializeField] public float minWidth { get; set; } = -1f;
        [field: SerializeField] public float minHeight { get; set; } = -1f;
        [field: SerializeField] public float preferredWidth { get; set; } = -1f;
        [field: SerializeField] public float preferredHeight { get; set; } = -1f;
        [field: SerializeField] public float flexibleWidth { get; set; } = -1f;
        [field: SerializeField] public float flexibleHeight { get; set; } = -1f;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    public class Mask : UIBehaviour
    {
        [field: SerializeField] public bool showMaskGraphic { get; set; } = true;
    }

    public class RectMask2D : UIBehaviour
    {
    }
}
