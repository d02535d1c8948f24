/*
 * Built from one config dictionary, reading each value by its snake_case key through Utils.Get.
 * The few values the config stores in another form are converted on the way: the group type
 * arrives as an int and is cast to the enum, the wiki flag arrives as an int and is turned into a
 * bool, and the size arrives as a string and is parsed into a Vector2.
 */
using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// A fish kind of the data config: its assets, multiples, size and speed in battle, its wiki page
/// and what kind of special fish it is.
/// </summary>
public class FishWikiData
{
    public int FishKind;
    public string Asset2D;
    public string Asset3D;
    /// <summary>
    /// MultipleMin and MultipleMax are read separately; nothing here checks that MultipleMin does
    /// not exceed MultipleMax.
    /// </summary>
    public int MultipleMin;
    public int MultipleMax;
    public float Scale;
    public float Speed;
    public EnumFishGroupType GroupType;
    public int EffectId;
    public int FishAnimationId;
    public int MedalType;
    public float ShareTime;
    public bool ShowInWiki;
    public int Order;
    public string DescLocId;
    public Vector2 Size;
    public float WikiScale;

    public FishWikiData(Dictionary<string, object> data)
    {
        this.FishKind = Utils.Get<int>(data, "fish_kind");
        this.Asset2D = Utils.Get<string>(data, "asset2d");
        this.Asset3D = Utils.Get<string>(data, "asset3d");
        this.MultipleMin = Utils.Get<int>(data, "multiple_min");
        this.MultipleMax = Utils.Get<int>(data, "multiple_max");
        this.Scale = Utils.Get<float>(data, "scale");
        this.Speed = Utils.Get<float>(data, "speed");
        // A value outside 1 to 5, including 0, gives an unnamed EnumFishGroupType.
        this.GroupType = (EnumFishGroupType)Utils.Get<int>(data, "group_type");
        this.EffectId = Utils.Get<int>(data, "effect_id");
        this.FishAnimationId = Utils.Get<int>(data, "fish_animation_id");
        this.MedalType = Utils.Get<int>(data, "medal_type");
        this.ShareTime = Utils.Get<float>(data, "share_time");
        this.ShowInWiki = Utils.ToBool(Utils.Get<int>(data, "show_in_wiki"));
        this.Order = Utils.Get<int>(data, "order");
        this.DescLocId = Utils.Get<string>(data, "desc_loc_id");
        // A null size string becomes empty first, so ToVector2 is never called on null.
        this.Size = (Utils.Get<string>(data, "size") ?? string.Empty).ToVector2();
        this.WikiScale = Utils.Get<float>(data, "wiki_scale");
    }
}
