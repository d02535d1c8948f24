using System.Collections.Generic;
using Studio;

/// <summary>
/// One entry of the shop in the data config: Id is the shop entry sent when buying, ShopId the
/// kind of item it sells.
/// </summary>
public class ShopItemData
{
    public int Id;
    public int ShopId;
    public EnumItemType ItemType;
    public EnumItemSubType SubType;
    public string LocId;
    public string Asset;
    public int ColorType;
    public long ExpValue;
    public bool IsHidden;

    public ShopItemData(Dictionary<string, object> data)
    {
        this.Id = Utils.Get<int>(data, "id");
        this.ShopId = Utils.Get<int>(data, "shop_id");
        this.ItemType = (EnumItemType)Utils.Get<int>(data, "itemGroupType");
        this.SubType = (EnumItemSubType)Utils.Get<int>(data, "sub_type");
        this.LocId = Utils.Get<string>(data, "loc_id");
        this.Asset = Utils.Get<string>(data, "asset");
        this.ColorType = Utils.Get<int>(data, "color");
        this.ExpValue = Utils.Get<long>(data, "exp_value");
        this.IsHidden = Utils.ToBool(Utils.Get<int>(data, "is_hidden"));
    }

    public string GetExpString()
    {
        return ExpValue.GetTimeFormatString();
    }
}
