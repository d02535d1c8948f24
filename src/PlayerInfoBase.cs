using System.Collections.Generic;
using Studio;
using Studio.BC;

/// <summary>
/// Profile, resources, equipment and session keys of the signed-in player. The resource keys are
/// those of UPDATE_USER_RESOURCE ("Gold", "gem", "Level", "vip_level"...).
/// </summary>
public class PlayerInfoBase
{
    public int PlayerId;
    public string Nick;
    public string Avatar;
    public int AvatarBorder;
    public long Gold;
    public int Gem;
    public int Medal;
    public int Ticket;
    public int Charm;
    public int Level;
    public int LevelExp;
    public int LevelTotalExp;
    public int VIPLevel;
    public int VIPExp;
    public int VipLevelTotalExp;
    public int Active_GunGroup;
    public int Active_Gun;
    public int Active_Wing;
    public string Key1;
    public string Key2;
    public string Key3;

    /// <summary>
    /// Owned wings by id, each with its remaining time.
    /// </summary>
    public Dictionary<int, EquimentItem> WingActiveList = new Dictionary<int, EquimentItem>();

    public void Parse(Dictionary<string, object> data)
    {
        PlayerId = data.Get<int>("UserID");
        Nick = data.Get<string>("Nickname");
        Avatar = data.Get<string>("avatar");
        AvatarBorder = data.Get<int>("avatar_border");
        Gold = data.Get<long>("Gold");
        Gem = data.Get<int>("gem");
        Level = data.Get<int>("Level");
        VIPLevel = data.Get<int>("vip_level");
        VIPExp = data.Get<int>("vip_exp");
        VipLevelTotalExp = data.Get<int>("vip_level_total_exp");
        Active_Wing = data.Get<int>("active_wing");
        Key1 = data.Get<string>("key1");
        Key2 = data.Get<string>("key2");
        Key3 = data.Get<string>("key3");
        WingActiveList.Clear();
        UpdateExpValueEquiment(data);
    }

    /// <summary>
    /// "wings": [{"id", "exp_value"}...] adds or refreshes owned wings; other wings stay.
    /// </summary>
    public void UpdateExpValueEquiment(Dictionary<string, object> data)
    {
        var wings = data.Get<List<object>>("wings");
        if (wings == null) return;
        foreach (Dictionary<string, object> wing in wings)
        {
            var item = new EquimentItem().Parse(wing);
            WingActiveList[item.Id] = item;
        }
    }
}
