namespace WELRALIX.DynamicScroller
{
    /// <summary>
    /// Supplies a DynamicScroller with its cell count, the size of each line (asked with the first
    /// data index of the line) and the cell view for each data index.
    /// </summary>
    public interface IDynamicScrollerDelegate
    {
        int GetCellCount(DynamicScroller scroller);
        float GetCellSize(DynamicScroller scroller, int dataIndex);
        DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex);
    }
}
