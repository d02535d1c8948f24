/*
 * Builds typed lookups from the config's top-level sections in one constructor pass. Each array
 * section is parsed element by element into a list, or into a dictionary keyed by one of the
 * element's integer fields. An absent section leaves its collection empty rather than null. The
 * getters answer by kind or id with fixed fallbacks: 1 for unknown fish, otherwise null or an
 * empty list. Suite item lists are handed out as copies. Sections that depend on others are built
 * after them; VIP entries, for example, need Skins.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Studio;
using Studio.BC;

/// <summary>
/// The game's data config, downloaded at start-up: one JSON object of sections. A section missing
/// from the data leaves its collection empty. RawDataConfig keeps every section as JSON text
/// (events are read from it by key, e.g. "event_3_7").
/// </summary>
public class DataConfig
{
    /// <summary>
    /// Every section is kept here, including the ones parsed into typed fields below.
    /// </summary>
    public Dictionary<string, string> RawDataConfig = new Dictionary<string, string>();
    public Dictionary<int, FishWikiData> FishWiki;
    public List<int> M_ListFishID;
    public Dictionary<int, FishAnimationData> FishAnimations;
    public Dictionary<int, FishKingChildData> FishKingData;
    public Dictionary<int, SpecialFishFxData> SpecialFishFx;
    public GunConfigData Skins;
    public Dictionary<int, SkillItemData> SkillInfos;
    public Dictionary<int, SkillHintData> SkillHint;
    public Dictionary<int, IngameSkillData> IngameSkills;
    public Dictionary<int, IngameSkillData> MultipleShotSkills;
    public List<ShopItemData> Shop;
    public Dictionary<int, ConsumableItemData> ListConsumable;
    public List<LimitFunctionData> LimitFunction;
    public Dictionary<EnumDynamicImageType, List<Asset2dData>> Asset2d = new Dictionary<EnumDynamicImageType, List<Asset2dData>>();
    public Dictionary<int, List<ItemData>> SuiteDropRateData;
    public List<ChallengeData> Challenges;
    public Dictionary<int, ChallengeData> TournamentDatas;
    public Dictionary<int, BCPKData> PKData;
    public Dictionary<int, CardPuzzleData> CardPuzzleDictData;
    public OneTwoThreeData OneTwoThreeConfigData;
    public Dictionary<int, VipItemData> VipInfo;
    public List<ChatInfo> QuickChats;

    private Dictionary<int, List<ItemData>> _suiteCommonData;

    public DataConfig(Dictionary<string, object> data)
    {
        foreach (var section in data)
        {
            // A string section is stored as is. Any other value, such as an object, array or
            // number, is stored as its JSON text.
            RawDataConfig[section.Key] = section.Value as string ?? JsonConvert.SerializeObject(section.Value);
        }

        FishWiki = ToDictionary(data, "fish_wiki", "fish_kind", x => new FishWikiData(x));
        // A snapshot of the wiki's fish kinds taken once; later edits to FishWiki don't change it.
        M_ListFishID = new List<int>(FishWiki.Keys);
        FishAnimations = ToDictionary(data, "fish_animation", "id", x => new FishAnimationData(x));
        FishKingData = ToDictionary(data, "fish_king", "fish_kind", x => new FishKingChildData(x));
        SpecialFishFx = ToDictionary(data, "special_fish_fx", "id", x => new SpecialFishFxData(x));

        var skins = Utils.Get<Dictionary<string, object>>(data, "skins");
        // Without "skins", empty dictionaries stand in, so gun, wing, frame and border lookups
        // find nothing instead of failing on null.
        Skins = skins != null ? new GunConfigData().Parse(skins) : new GunConfigData
        {
            GunGroups = new Dictionary<int, GunGroupInfo>(),
            Guns = new Dictionary<int, GunKindInfo>(),
            Wings = new Dictionary<int, WingKindInfo>(),
            Frames = new Dictionary<int, FrameKindInfo>(),
            Borders = new Dictionary<int, BorderKindInfo>()
        };

        SkillInfos = ToDictionary(data, "skills", "id", x => new SkillItemData(x));
        SkillHint = ToDictionary(data, "skill_hint", "id", x => new SkillHintData().Parse(x));
        // Both skill tables are keyed by "pos", not by id.
        IngameSkills = ToDictionary(data, "ingame_skills", "pos", x => new IngameSkillData().Parse(x));
        MultipleShotSkills = ToDictionary(data, "multiple_shot_skills", "pos", x => new IngameSkillData().Parse(x));
        Shop = GetList(data, "shop").ConvertAll(x => new ShopItemData(x));
        // Consumables are keyed by shop_id, the same id GetItemData and the card puzzle table use.
        ListConsumable = ToDictionary(data, "consumables", "shop_id", x => new ConsumableItemData(x));
        LimitFunction = GetList(data, "limit_function").ConvertAll(x => new LimitFunctionData(x));

        var asset2d = Utils.Get<Dictionary<string, object>>(data, "asset2d");
        // Every EnumDynamicImageType gets an entry, empty when its name is absent from "asset2d",
        // so Asset2d[type] finds a list.
        foreach (EnumDynamicImageType type in Enum.GetValues(typeof(EnumDynamicImageType)))
        {
            Asset2d[type] = GetList(asset2d, type.ToString()).ConvertAll(x => new Asset2dData(x));
        }

        // Suite items are parsed into ItemData lists. The common ones stay private and are reached
        // only through the copying getter.
        _suiteCommonData = ToDictionary(data, "suite_common", "id", ParseItems);
        SuiteDropRateData = ToDictionary(data, "suite_drop_rate", "id", ParseItems);
        Challenges = GetList(data, "challenges").ConvertAll(x => new ChallengeData(x));
        TournamentDatas = ToDictionary(data, "tournaments", "type", x => new ChallengeData(x));
        PKData = ToDictionary(data, "pk", "id", x => new BCPKData(x));
        CardPuzzleDictData = ToDictionary(data, "card_puzzle", "shop_id", x => new CardPuzzleData().Parse(x));
        OneTwoThreeConfigData = new OneTwoThreeData().Parse(Utils.Get<Dictionary<string, object>>(data, "one_two_three"));
        // VipInfo is built after Skins because each VIP entry is given the parsed skins.
        VipInfo = ToDictionary(data, "vip", "level", x => new VipItemData(x, Skins));
        QuickChats = GetList(data, "quick_chat").ConvertAll(x => new ChatInfo(x));
    }

    /// <summary>
    /// The battle scale of a fish kind, or its wiki scale when not in battle; 1 for an unknown kind.
    /// </summary>
    public float GetFishScale(int fishKind, bool isInBattle)
    {
        if (!FishWiki.ContainsKey(fishKind))
        {
            return 1f;
        }
        // For example, a known kind with Scale 1.5 and WikiScale 0.8 gives 1.5 in battle and 0.8
        // in the wiki.
        return isInBattle ? FishWiki[fishKind].Scale : FishWiki[fishKind].WikiScale;
    }

    /// <summary>
    /// 1 for an unknown kind.
    /// </summary>
    public float GetFishSpeed(int fishKind)
    {
        return FishWiki.ContainsKey(fishKind) ? FishWiki[fishKind].Speed : 1f;
    }

    /// <summary>
    /// The config entry of a consumable or skill item kind; null for other types or unknown ids.
    /// </summary>
    public ItemData GetItemData(int shopId, EnumItemType type)
    {
        // Both the type and the id must match. An id found only among consumables but asked for as
        // SkillItem gives null.
        if (type == EnumItemType.Consumable && ListConsumable.ContainsKey(shopId))
        {
            return ListConsumable[shopId];
        }
        if (type == EnumItemType.SkillItem && SkillInfos.ContainsKey(shopId))
        {
            return SkillInfos[shopId];
        }
        return null;
    }

    public SkillItemData GetSkillBaseOnSkillID(int skillId)
    {
        return SkillInfos.ContainsKey(skillId) ? SkillInfos[skillId] : null;
    }

    public ShopItemData FindShopSkillItemBaseOnShopID(int shopId)
    {
        // Returns the first skill-item shop entry with this id, or null if there is none.
        return Shop.Find(x => x.ShopId == shopId && x.ItemType == EnumItemType.SkillItem);
    }

    /// <summary>
    /// A copy of the suite's items, empty for an unknown suite.
    /// </summary>
    public List<ItemData> GetSuiteCommonRewards(int suiteId)
    {
        // The list is new, so adding or removing items doesn't touch the config, but the ItemData
        // objects are shared.
        return _suiteCommonData.ContainsKey(suiteId) ? new List<ItemData>(_suiteCommonData[suiteId]) : new List<ItemData>();
    }

    public List<ItemData> GetSuiteDropRateRewards(int suiteId)
    {
        return SuiteDropRateData.ContainsKey(suiteId) ? new List<ItemData>(SuiteDropRateData[suiteId]) : new List<ItemData>();
    }

    private static List<ItemData> ParseItems(Dictionary<string, object> suite)
    {
        return GetList(suite, "items").ConvertAll(x => new ItemData(x));
    }

    private static List<Dictionary<string, object>> GetList(Dictionary<string, object> data, string key)
    {
        var result = new List<Dictionary<string, object>>();
        var list = Utils.Get<List<object>>(data, key);
        if (list != null)
        {
            // Each element is cast to a dictionary; a non-object element throws
            // InvalidCastException.
            foreach (Dictionary<string, object> item in list)
            {
                result.Add(item);
            }
        }
        return result;
    }

    private static Dictionary<int, T> ToDictionary<T>(Dictionary<string, object> data, string key, string idKey, Func<Dictionary<string, object>, T> parse)
    {
        var result = new Dictionary<int, T>();
        foreach (var item in GetList(data, key))
        {
            // An element repeating an id overwrites the earlier one, so the last wins.
            result[Utils.Get<int>(item, idKey)] = parse(item);
        }
        return result;
    }
}
