using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELRALIX.DynamicScroller
{
    /// <summary>
    /// A list view over a ScrollRect. ReloadData lays out every line in the ScrollRect's content
    /// (or under this object when there is none): one cell per line, or a DynamicScrollerLineView
    /// of CellPerLine cells. Cells of the previous reload are hidden and handed out again by
    /// GetCellView for the same prefab.
    /// </summary>
    public class DynamicScroller : MonoBehaviour
    {
        public DynamicScrollerType ScrollerType = DynamicScrollerType.Vertical;
        public int CellPerLine = 1;
        public IDynamicScrollerDelegate Delegate;

        private readonly List<DynamicScrollerCellView> _activeCells = new List<DynamicScrollerCellView>();
        private readonly List<DynamicScrollerCellView> _recycledCells = new List<DynamicScrollerCellView>();
        private readonly Dictionary<DynamicScrollerCellView, DynamicScrollerCellView> _prefabOfCell = new Dictionary<DynamicScrollerCellView, DynamicScrollerCellView>();
        private readonly List<DynamicScrollerLineView> _lines = new List<DynamicScrollerLineView>();
        private readonly List<float> _lineOffsets = new List<float>();
        private int _usedLines;

        /// <summary>
        /// The cells shown since the last ReloadData, in data order.
        /// </summary>
        public List<DynamicScrollerCellView> ActiveCells
        {
            get
            {
                return _activeCells;
            }
        }

        private bool IsVertical
        {
            get
            {
                return ScrollerType == DynamicScrollerType.Vertical;
            }
        }

        private Transform Content
        {
            get
            {
                var scrollRect = GetComponent<ScrollRect>();
                return scrollRect != null && scrollRect.content != null ? scrollRect.content : transform;
            }
        }

        /// <summary>
        /// Asks the delegate for every cell again. Lines follow each other along the scroll axis,
        /// each as long as GetCellSize gives for its first data index; resetPosition scrolls back to
        /// the first line.
        /// </summary>
        public void ReloadData(bool resetPosition = false)
        {
            Recycle();
            var content = Content;
            int count = Delegate.GetCellCount(this);
            int perLine = Mathf.Max(1, CellPerLine);
            float offset = 0;
            for (int begin = 0; begin < count; begin += perLine)
            {
                float size = Delegate.GetCellSize(this, begin);
                Transform line;
                if (perLine == 1)
                {
                    var cell = Delegate.GetCellView(this, begin);
                    cell.transform.SetParent(content, false);
                    cell.DataIndex = begin;
                    cell.gameObject.SetActive(true);
                    _activeCells.Add(cell);
                    line = cell.transform;
                }
                else
                {
                    var lineView = GetLine(content);
                    int cellCount = Mathf.Min(perLine, count - begin);
                    lineView.Init(this, begin, cellCount, new Vector2(size, size));
                    for (int i = begin; i < begin + cellCount; i++)
                    {
                        _activeCells.Add(lineView.GetCellView(i));
                    }
                    line = lineView.transform;
                }
                line.localPosition = IsVertical ? new Vector3(0, -offset, 0) : new Vector3(offset, 0, 0);
                line.SetAsLastSibling();
                _lineOffsets.Add(offset);
                offset += size;
            }

            var contentRect = content as RectTransform;
            if (contentRect != null)
            {
                contentRect.sizeDelta = IsVertical ? new Vector2(contentRect.sizeDelta.x, offset) : new Vector2(offset, contentRect.sizeDelta.y);
                if (resetPosition)
                {
                    contentRect.anchoredPosition = Vector2.zero;
                }
            }
        }

        /// <summary>
        /// A hidden cell made from the same prefab, or a new copy of it, with DataIndex set.
        /// </summary>
        public DynamicScrollerCellView GetCellView(DynamicScrollerCellView prefab, int dataIndex)
        {
            var cell = _recycledCells.Find(x => x != null && _prefabOfCell.TryGetValue(x, out var cellPrefab) && cellPrefab == prefab);
            if (cell != null)
            {
                _recycledCells.Remove(cell);
            }
            else
            {
                cell = Instantiate(prefab, Content, false);
                _prefabOfCell[cell] = prefab;
            }
            cell.DataIndex = dataIndex;
            return cell;
        }

        /// <summary>
        /// The shown cell for dataIndex, or null.
        /// </summary>
        public DynamicScrollerCellView GetCellView(int dataIndex)
        {
            return _activeCells.Find(x => x != null && x.DataIndex == dataIndex);
        }

        /// <summary>
        /// Scrolls at once so that the point cellOffset (0 start, 1 end) of the line holding
        /// dataIndex sits at scrollerOffset (0 start, 1 end) of the visible area, then calls
        /// onComplete.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset, Action onComplete, float cellOffset)
        {
            int line = dataIndex / Mathf.Max(1, CellPerLine);
            var contentRect = Content as RectTransform;
            var viewRect = transform as RectTransform;
            if (line >= 0 && line < _lineOffsets.Count && contentRect != null && viewRect != null)
            {
                float lineSize = Delegate.GetCellSize(this, line * Mathf.Max(1, CellPerLine));
                float viewSize = IsVertical ? viewRect.rect.height : viewRect.rect.width;
                float contentSize = IsVertical ? contentRect.sizeDelta.y : contentRect.sizeDelta.x;
                float position = _lineOffsets[line] + cellOffset * lineSize - scrollerOffset * viewSize;
                position = Mathf.Clamp(position, 0, Mathf.Max(0, contentSize - viewSize));
                contentRect.anchoredPosition = IsVertical ? new Vector2(contentRect.anchoredPosition.x, position) : new Vector2(-position, contentRect.anchoredPosition.y);
            }
            onComplete?.Invoke();
        }

        private void Recycle()
        {
            foreach (var cell in _activeCells)
            {
                if (cell != null)
                {
                    cell.gameObject.SetActive(false);
                    _recycledCells.Add(cell);
                }
            }
            _activeCells.Clear();
            foreach (var line in _lines)
            {
                line.gameObject.SetActive(false);
            }
            _usedLines = 0;
            _lineOffsets.Clear();
        }

        private DynamicScrollerLineView GetLine(Transform content)
        {
            if (_usedLines == _lines.Count)
            {
                var go = new GameObject("_Line" + _lines.Count, typeof(RectTransform));
                _lines.Add(go.AddComponent<DynamicScrollerLineView>());
            }
            var line = _lines[_usedLines++];
            line.transform.SetParent(content, false);
            line.gameObject.SetActive(true);
            return line;
        }
    }
}
