using System.Collections.Generic;
using Studio;

/// <summary>
/// A store product and the item it gives.
/// </summary>
public class PurchaseItemData
{
    public string ProductId;
    public ItemData Item;

    public PurchaseItemData(Dictionary<string, object> data)
    {
        this.ProductId = Utils.Get<string>(data, "product_id");
        this.Item = new ItemData(Utils.Get<Dictionary<string, object>>(data, "item"));
    }
}
