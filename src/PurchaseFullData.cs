/*
 * Splits a purchase reply into gem and gold packages, building each list entry by entry as
 * PurchaseItemData.
 */
using System.Collections.Generic;
using Studio;

public class PurchaseFullData
{
    public List<PurchaseItemData> gems = new List<PurchaseItemData>();
    public List<PurchaseItemData> golds = new List<PurchaseItemData>();

    public PurchaseFullData(Dictionary<string, object> data)
    {
        Fill(gems, Utils.Get<List<object>>(data, "gems"));
        Fill(golds, Utils.Get<List<object>>(data, "golds"));
    }

    private static void Fill(List<PurchaseItemData> items, List<object> list)
    {
        // A missing list leaves its field empty, never null.
        if (list == null)
        {
            return;
        }
        // Each element is cast to a dictionary; any other element type throws
        // InvalidCastException.
        foreach (Dictionary<string, object> item in list)
        {
            items.Add(new PurchaseItemData(item));
        }
    }
}
