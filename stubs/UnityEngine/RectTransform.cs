// Stand-in for UnityEngine.RectTransform: anchors, pivot and size give the rect; anchoredPosition is kept in localPosition.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);

        Vector2 AnchorReference
        {
            get
            {
                var r = ParentRect;
                var min = anchorMin;
                var max = anchorMax;
                return new Vector2(r.xMin + r.width * (min.x + (max.x - min.x) * pivot.x), r.yMin + r.height * (min.y + (max.y - min.y) * pivot.y));
            }
        }

        public Rect rect
        {
            get
            {
                var r = ParentRect;
                float w = sizeDelta.x + r.width * (anchorMax.x - anchorMin.x);
                float h = sizeDelta.y + r.height * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set => localPosition = new Vector3(value.x + AnchorReference.x, value.y + AnchorReference.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z);
            set
            {
                anchoredPosition = value;
                localPosition = new Vector3(localPosition.x, localPosition.y, value.z);
            }
        }

        /// <summary>
        /// A null or shorter-than-four array throws here; Unity logs an error and returns instead.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r)
            {
                r.anchorMin = anchorMin;
                r.anchorMax = anchorMax;
                r.pivot = pivot;
                r.sizeDelta = sizeDelta;
            }
        }
    }
}
