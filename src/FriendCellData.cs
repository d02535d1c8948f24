using System.Collections.Generic;
using Studio;

/// <summary>
/// One row of the friend lists; the gift flags say whether a gift can be sent or received today.
/// </summary>
public class FriendCellData : PlayerBaseInfo
{
    public int UserID;
    public int Level;
    public bool IsOnline;
    public bool IsAvaiableSend;
    public bool IsAvaiableReceive;

    public FriendCellData(Dictionary<string, object> data) : base(data)
    {
        // The id the FRIEND_* requests and private chat messages send ("UserID").
        this.UserID = Utils.Get<int>(data, "UserID");
        this.Level = Utils.Get<int>(data, "level");
        this.IsOnline = Utils.ToBool(Utils.Get<int>(data, "is_online"));
        this.IsAvaiableSend = Utils.ToBool(Utils.Get<int>(data, "is_available_send"));
        this.IsAvaiableReceive = Utils.ToBool(Utils.Get<int>(data, "is_available_receive"));
    }
}
