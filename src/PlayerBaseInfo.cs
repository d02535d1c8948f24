using System.Collections.Generic;
using Studio;

/// <summary>
/// What other players show of themselves: nick, avatar, border and VIP level.
/// </summary>
public class PlayerBaseInfo
{
    public string Avatar;
    public int AvatarBorder;
    public string Nick;
    public int VIPLevel;

    public PlayerBaseInfo()
    {

    }

    public PlayerBaseInfo(Dictionary<string, object> data)
    {
        this.Avatar = Utils.Get<string>(data, "avatar");
        this.AvatarBorder = Utils.Get<int>(data, "avatar_border");
        this.Nick = Utils.Get<string>(data, "Nickname");
        this.VIPLevel = Utils.Get<int>(data, "vip_level");
    }
}
