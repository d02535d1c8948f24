using System.Collections.Generic;
using Studio;
using Studio.BC;

/// <summary>
/// The player's items by kind: consumables, skill cards and the rest ("quest" items).
/// </summary>
public class PlayerInventory
{
    public List<ConsumableItemData> ListConsumable = new List<ConsumableItemData>();
    public List<SkillItemData> ListSkill = new List<SkillItemData>();
    public List<ItemData> ListQuest = new List<ItemData>();

    /// <summary>
    /// "inventory": [item...] replaces all items, sorted by "itemGroupType"; without the key the
    /// inventory stays as it is.
    /// </summary>
    public void UpdateInventory(Dictionary<string, object> data)
    {
        var items = data.Get<List<object>>("inventory");
        if (items == null) return;
        ListConsumable.Clear();
        ListSkill.Clear();
        ListQuest.Clear();
        foreach (Dictionary<string, object> item in items)
        {
            switch ((EnumItemType)item.Get<int>("itemGroupType"))
            {
                case EnumItemType.Consumable:
                    ListConsumable.Add(new ConsumableItemData(item));
                    break;
                case EnumItemType.SkillItem:
                    ListSkill.Add(new SkillItemData(item));
                    break;
                default:
                    ListQuest.Add(new ItemData(item));
                    break;
            }
        }
    }

    /// <summary>
    /// The owned item of that type and shop id, or null.
    /// </summary>
    public ItemData GetItem(EnumItemType type, int shopId)
    {
        switch (type)
        {
            case EnumItemType.Consumable:
                return ListConsumable.Find(x => x.ShopId == shopId);
            case EnumItemType.SkillItem:
                return ListSkill.Find(x => x.ShopId == shopId);
            default:
                return ListQuest.Find(x => x.ItemType == type && x.ShopId == shopId);
        }
    }
}
