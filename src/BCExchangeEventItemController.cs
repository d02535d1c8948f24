using Studio.BC;
using WELRALIX.DynamicScroller;

/// <summary>
/// One exchange offer in the exchange event's list: the item and its cost.
/// </summary>
public class BCExchangeEventItemController : DynamicScrollerCellView
{
    public BCItemView Item;
    public Text2 txtRequire;

    public void SetData(ExChangeEventItemData data, BCExchangeEventController controller)
    {
        Item.SetData(data.Item, true, false, true);
        txtRequire.SetLocalize("ID_GUI_EXCHANGE_REQUIRE", data.Require.ToString());
    }
}
