/*
 * Fills an item either from a server or config dictionary or from a ShopItemData; both Parse
 * overloads return the same instance for chaining. The shop copy fills only the shared fields and
 * leaves BaseID, Quantity and IsUsable as they were. The naming methods turn the type together
 * with the asset or LocId into a language key and look that key up through LanguageManager.
 */
using System.Collections.Generic;
using Studio;

/// <summary>
/// One item as the server and the data config describe it: kind (shop id), type, look and amount.
/// </summary>
public class ItemData
{
    public int Id;
    public int ShopId;
    public int BaseID;
    public EnumItemType ItemType;
    public EnumItemSubType SubType;
    public string LocId;
    public string Asset;
    public int ColorType;
    public int Quantity;
    public long ExpValue;
    public bool IsUsable;

    /// <summary>
    /// Empty instance, to be filled through Parse(ShopItemData) or field by field.
    /// </summary>
    public ItemData()
    {

    }

    public ItemData(Dictionary<string, object> data)
    {
        Parse(data);
    }

    public ItemData Parse(Dictionary<string, object> data)
    {
        this.Id = Utils.Get<int>(data, "id");
        this.ShopId = Utils.Get<int>(data, "shop_id");
        this.BaseID = Utils.Get<int>(data, "base_id");
        // The type is read from the itemGroupType key, the same key that InventoryUseItem sends.
        this.ItemType = (EnumItemType)Utils.Get<int>(data, "itemGroupType");
        this.SubType = (EnumItemSubType)Utils.Get<int>(data, "sub_type");
        this.LocId = Utils.Get<string>(data, "loc_id");
        this.Asset = Utils.Get<string>(data, "asset");
        this.ColorType = Utils.Get<int>(data, "color");
        this.Quantity = Utils.Get<int>(data, "quantity");
        this.ExpValue = Utils.Get<long>(data, "exp_value");
        this.IsUsable = Utils.ToBool(Utils.Get<int>(data, "is_usable"));
        return this;
    }

    public ItemData Parse(ShopItemData data)
    {
        this.Id = data.Id;
        this.ShopId = data.ShopId;
        this.ItemType = data.ItemType;
        this.SubType = data.SubType;
        this.LocId = data.LocId;
        this.Asset = data.Asset;
        this.ColorType = data.ColorType;
        this.ExpValue = data.ExpValue;
        return this;
    }

    /// <summary>
    /// Resources are named after their asset (e.g. "h_icon_1" gives "ID_GUI_H_ICON_1"), other items
    /// after their LocId.
    /// </summary>
    public string GetItemLocID()
    {
        switch (ItemType)
        {
            case EnumItemType.ResourcesGold:
            case EnumItemType.ResourcesGem:
            case EnumItemType.ResourcesMedal:
            case EnumItemType.ResourcesTicket:
            case EnumItemType.ResourcesCharm:
                // Resource items need a non-null Asset, because ToUpper on null throws
                // NullReferenceException.
                return "ID_GUI_" + Asset.ToUpper();
            default:
                // All other types, None included, use LocId as given; for example, a LocId of 7
                // gives ID_GUI_ITEM_NAME_7.
                return "ID_GUI_ITEM_NAME_" + LocId;
        }
    }

    public string GetItemName()
    {
        return LanguageManager.api.GetKey(GetItemLocID());
    }

    public string GetExpString()
    {
        // The formatting is done by the GetTimeFormatString extension on the long value.
        return ExpValue.GetTimeFormatString();
    }
}
