using UnityEngine;

namespace WELRALIX.DynamicScroller
{
    /// <summary>
    /// Base of the cells a DynamicScroller shows; DataIndex is the data index the cell shows now.
    /// </summary>
    public class DynamicScrollerCellView : MonoBehaviour
    {
        public int DataIndex;
    }
}
