/*
 * A cell view that holds one line of child cells, for scrollers that show several cells per line.
 * Init sizes a GridLayoutGroup on the same object. It fixes the grid at one column for horizontal
 * scrollers and one row otherwise. It then asks the scroller's delegate for the view of each data
 * index in the range and parents each view under itself in order. GetCellView finds a child by
 * data index among the cells from the last Init.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace WELRALIX.DynamicScroller
{
    public class DynamicScrollerLineView : DynamicScrollerCellView
    {
        List<DynamicScrollerCellView> _cells;
        GridLayoutGroup _gridLayout;

        #region Properties
        List<DynamicScrollerCellView> cells
        {
            get
            {
                if (_cells == null)
                {
                    _cells = new List<DynamicScrollerCellView>();
                }
                return _cells;
            }
            set
            {
                _cells = value;
            }
        }

        /// <summary>
        /// Uses an existing GridLayoutGroup or adds one, so the line prefab does not need to
        /// include it.
        /// </summary>
        GridLayoutGroup gridLayout
        {
            get
            {
                if (_gridLayout == null)
                {
                    _gridLayout = gameObject.GetComponent<GridLayoutGroup>();
                    if (_gridLayout == null)
                    {
                        _gridLayout = gameObject.AddComponent<GridLayoutGroup>();
                    }
                }
                return _gridLayout;
            }
            set
            {
                _gridLayout = value;
            }
        }
        #endregion
        #region Init
        public void Init(DynamicScroller scroller, int beginIndex, int cellCount, Vector2 cellSize)
        {
            Init(scroller, beginIndex, cellCount, cellSize, Vector2.zero);
        }

        public void Init(DynamicScroller scroller, int beginIndex, int cellCount, Vector2 cellSize, Vector2 spacing)
        {
            if (scroller == null)
            {
                // With no scroller, the layout and the cell list are left unchanged.
                return;
            }
            gridLayout.cellSize = cellSize;
            gridLayout.spacing = spacing;
            if (scroller.ScrollerType == DynamicScrollerType.Horizontal)
            {
                // One fixed column in a horizontal scroller stacks the line's cells across the
                // scroll direction; a vertical scroller uses one fixed row instead.
                gridLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            }
            else
            {
                gridLayout.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            }
            gridLayout.constraintCount = 1;

            // Only the list is cleared; views parented by earlier calls are not detached here.
            cells.Clear();

            // The range is end-exclusive, so beginIndex 6 with cellCount 3 covers indices 6, 7 and
            // 8.
            int lastIndex = beginIndex + cellCount;
            for (int i = beginIndex; i < lastIndex; i++)
            {
                DynamicScrollerCellView cell = scroller.Delegate.GetCellView(scroller, i);
                // Passing false for worldPositionStays lets the grid place the cell in local space
                // instead of keeping its old world position.
                cell.transform.SetParent(transform, false);
                cells.Add(cell);
                cell.name = "_Cell" + i;
                cell.gameObject.SetActive(true);
                cell.DataIndex = i;
                // Moving each cell to the last sibling keeps child order in data order, so the
                // grid lays them out in sequence.
                cell.transform.SetAsLastSibling();
            }
        }
        #endregion

		public DynamicScrollerCellView GetCellView(int dataIndex)
        {
            // Returns null when no cell from the last Init has that data index.
            return cells.Find(delegate (DynamicScrollerCellView x) { return x.DataIndex == dataIndex; });
        }
    }
}
