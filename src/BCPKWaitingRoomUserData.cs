/*
 * One player in the PK waiting room, read from a server dictionary. Parse fills the fields in
 * place and returns the same object, so it can follow new directly.
 */
using System.Collections.Generic;
using Studio;

public class BCPKWaitingRoomUserData
{
    public int UserID;
    public string Name;
    public EnumPKWaitingStatus Status;

    public BCPKWaitingRoomUserData Parse(Dictionary<string, object> data)
    {
        this.UserID = Utils.Get<int>(data, "UserID");
        this.Name = Utils.Get<string>(data, "Nickname");
        this.Status = (EnumPKWaitingStatus)Utils.Get<int>(data, "status");
        return this;
    }
}
