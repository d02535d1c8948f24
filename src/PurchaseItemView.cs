using System;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds one purchase offer to a cell of the gem store's list; OnClickPurchaseAction gets this
/// view.
/// </summary>
public class PurchaseItemView
{
    public PurchaseItemData Data;
    public Action<PurchaseItemView> OnClickPurchaseAction;

    /// <summary>
    /// The cell shows the item's name, icon and quantity; its buy button calls OnClickPurchaseAction.
    /// </summary>
    public void SetData(PurchaseItemData data, GameObject cell)
    {
        Data = data;
        cell.transform.Find("txtName").GetComponent<Text>().text = data.Item.GetItemName();
        cell.transform.Find("txtQuantity").GetComponent<Text>().text = data.Item.Quantity.ToMoneyFormat();
        var icon = cell.transform.Find("icon").GetComponent<BCDynamicImage>();
        icon.Type = BCResourceUtils.GetDynamicImageTypeFromSubType(data.Item.SubType);
        icon.SetImage(data.Item.Asset);
        BCUtils.AddClickListener(cell.transform.Find("btnBuy").GetComponent<Button>(), typeof(PurchaseItemView).Name, OnClickPurchase);
    }

    void OnClickPurchase()
    {
        if (OnClickPurchaseAction != null)
        {
            OnClickPurchaseAction(this);
        }
    }
}
