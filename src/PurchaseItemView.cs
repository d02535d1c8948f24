using System;
using UnityEngine;

/// <summary>
/// Binds one purchase offer to a cell of the gem store's list; OnClickPurchaseAction gets this
/// view.
/// </summary>
public class PurchaseItemView
{
    public PurchaseItemData Data;
    public Action<PurchaseItemView> OnClickPurchaseAction;

    public void SetData(PurchaseItemData data, GameObject cell)
    {
        // TODO: popups
    }
}
