using System.Collections.Generic;

/// <summary>
/// The friend list popup's data; the caller fills ListFriend from the reply's "items".
/// </summary>
public class FriendData
{
    public List<FriendCellData> ListFriend = new List<FriendCellData>();
    public bool IsUpdatedFriendList;

    public FriendData(Dictionary<string, object> data)
    {
        // The reply's rows come in through ListFriend, which the caller fills from "items"; the
        // view reads nothing else of it.
    }
}
