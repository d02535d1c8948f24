using System.Collections.Generic;
using Studio;

/// <summary>
/// The player's own state in a battle, from the LOGIN_BATTLE reply.
/// </summary>
public class UserInfo
{
    public int UserId;
    public int StationId;
    public long Gold;
    public long Gem;
    public int Level;
    public long Exp;
    public int ActiveGun;
    public int UserSkillPercent;

    public UserInfo Parse(Dictionary<string, object> data)
    {
        this.UserId = Utils.Get<int>(data, "UserID");
        this.StationId = Utils.Get<int>(data, "StationID");
        // The same gold keys as UserInDeskInfo, the later one winning.
        if (data.ContainsKey("Gold")) this.Gold = Utils.Get<long>(data, "Gold");
        if (data.ContainsKey("battle_gold")) this.Gold = Utils.Get<long>(data, "battle_gold");
        if (data.ContainsKey("bullet_left")) this.Gold = Utils.Get<long>(data, "bullet_left");
        this.Gem = Utils.Get<long>(data, "gem");
        this.Level = Utils.Get<int>(data, "Level");
        this.ActiveGun = Utils.Get<int>(data, "active_gun");
        this.UserSkillPercent = Utils.Get<int>(data, "energy");
        return this;
    }
}
