/*
 * Builds one mail entry from a server dictionary. Parse is called by the dictionary constructor or
 * directly on an existing instance. It fills the plain fields, rebuilds the two localisation
 * parameter lists and the reward list, and turns each raw reward into an ItemData, either from the
 * BCCache config tables or from the raw entry. The list properties create their backing list on
 * first read, so Parse and callers can clear and add to them without null checks.
 * BCCache.Api.DataConfig must be loaded before Parse runs, because consumable and skill rewards
 * are looked up there by id.
 */
using System;
using System.Collections.Generic;
using Studio;
using Studio.BC;
using Newtonsoft.Json;

public class MailItemData
{
    public int Id;
    public string TitleLocId;
    private List<string> _titleLocParam;
    public string DescLocId;
    private List<string> _descLocParam;
    private List<ItemData> _rewards;
    private DateTime _createDate;
    private DateTime _expiredDate;
    public EnumMailItemType Type;
    public EnumMailItemStatus Status;
    public string Name;
    public int From;

    #region constructor
    public MailItemData() { }
    public MailItemData(Dictionary<string, object> data)
    {
        Parse(data);
    }
    #endregion
    /// <summary>
    /// Creates and stores the list on first read, so the property never returns null; Parse clears
    /// it before refilling.
    /// </summary>
    public List<string> TitleLocParam
    {
        get
        {
            return _titleLocParam = _titleLocParam ?? new List<string>();
        }
    }

    public List<string> DescLocParam
    {
        get
        {
            return _descLocParam = _descLocParam ?? new List<string>();
        }
    }

    /// <summary>
    /// The setter accepts null; the next get then replaces it with a new empty list.
    /// </summary>
    public List<ItemData> Rewards
    {
        get
        {
            return _rewards = _rewards ?? new List<ItemData>();
        }
        set
        {
            _rewards = value;
        }
    }

    public DateTime CreateDate
    {
        get
        {

            return _createDate;
        }
    }

    public DateTime ExpiredDate
    {
        get
        {
            
            return _expiredDate;
        }
    }

    public void Parse(Dictionary<string, object> data)
    {
        Id = data.Get<int>("id", true);
        // Both timestamps are long offsets added to the field's current value: date_expired as
        // ticks, date as milliseconds. On a freshly constructed instance that current value is
        // default(DateTime).
        long time;
        time = data.Get<long>("date_expired", true);
        _expiredDate = ExpiredDate.AddTicks(time);
        time = data.Get<long>("date", true);
        _createDate = CreateDate.AddMilliseconds(time);

        TitleLocId = data.Get<string>("title_loc_id", true);
        var locParams = data.Get<List<object>>("title_loc_param", true);
        // Cleared before filling so a repeated Parse does not append to old params. Each element
        // is stored via ToString, so a number such as 5 becomes "5".
        TitleLocParam.Clear();
        if (locParams != null)
        {
            for (int i = 0; i < locParams.Count; ++i)
            {
                TitleLocParam.Add(locParams[i].ToString());
            }
        }

        DescLocId = data.Get<string>("desc_loc_id", true);
        locParams = data.Get<List<object>>("desc_loc_param", true);
        DescLocParam.Clear();
        if (locParams != null)
        {
            for (int i = 0; i < locParams.Count; ++i)
            {
                DescLocParam.Add(locParams[i].ToString());
            }
        }

        Type = (EnumMailItemType)data.Get<int>("Type", true);
        Status = (EnumMailItemStatus)data.Get<int>("status", true);
		
        Rewards.Clear();
        var lstItemReceive = data.Get<List<object>>("items", true);
        if (lstItemReceive != null)
        {
            // The foreach casts each element to Dictionary<string, object>; any other element type
            // throws InvalidCastException.
            foreach (Dictionary<string, object> itemData in lstItemReceive)
            { 
                var iType = (EnumItemType)itemData.Get<int>("itemGroupType", true);
                switch (iType)
                {
                    case EnumItemType.None:
                        break;
                    case EnumItemType.Consumable:
                        // shop_id is the key into ListConsumable; an id missing from the table
                        // adds no reward.
                        var consumableType = itemData.Get<int>("shop_id", true);
                        if (BCCache.Api.DataConfig.ListConsumable.ContainsKey(consumableType))
                        {
                            var consumableItem = BCCache.Api.DataConfig.ListConsumable[consumableType];
                            // Quantity is set on the object DeepClone returns, not on the entry
                            // read from the table.
                            consumableItem = BCUtils.DeepClone(consumableItem);
                            consumableItem.Quantity = itemData.Get<int>("quantity", true);
                            Rewards.Add(consumableItem);
                        }

                        break;
                    case EnumItemType.SkillItem:
                        var skillId = itemData.Get<int>("shop_id", true);
                        if (BCCache.Api.DataConfig.SkillInfos.ContainsKey(skillId))
                        {
                            SkillItemData skillItem = BCCache.Api.DataConfig.SkillInfos[skillId];
                            skillItem = BCUtils.DeepClone(skillItem);
                            skillItem.Quantity = itemData.Get<int>("quantity", true);
                            Rewards.Add(skillItem);
                        }

                        break;
                    // Currency rewards need no table lookup and are built straight from the raw
                    // entry; None and any type not listed here add nothing.
                    case EnumItemType.ResourcesGold:
                    case EnumItemType.ResourcesGem:
                    case EnumItemType.ResourcesTicket:
                    case EnumItemType.ResourcesMedal:
                    case EnumItemType.ResourcesCharm:
                        Rewards.Add(new ItemData(itemData));
                        break;
                }
            }
        }
    }
}
