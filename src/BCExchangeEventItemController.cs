using Studio.BC;
using WELRALIX.DynamicScroller;

/// <summary>
/// One exchange offer in the exchange event's list.
/// </summary>
public class BCExchangeEventItemController : DynamicScrollerCellView
{
    public void SetData(ExChangeEventItemData data, BCExchangeEventController controller)
    {
        // TODO: popups
    }
}
