using System.Collections.Generic;
using Studio;

/// <summary>
/// The friend popup's data: the caller fills ListFriend from the reply's "items"; the constructor
/// fills the rows of the other tabs, friend requests ("requests") and players to ask ("search").
/// </summary>
public class FriendData
{
    public List<FriendCellData> ListFriend = new List<FriendCellData>();
    public List<FriendCellData> ListRequest = new List<FriendCellData>();
    public List<FriendCellData> ListSearch = new List<FriendCellData>();
    public bool IsUpdatedFriendList;

    public FriendData(Dictionary<string, object> data)
    {
        AddRows(ListRequest, Utils.Get<List<object>>(data, "requests"));
        AddRows(ListSearch, Utils.Get<List<object>>(data, "search"));
    }

    private static void AddRows(List<FriendCellData> list, List<object> rows)
    {
        if (rows == null) return;
        foreach (Dictionary<string, object> row in rows)
        {
            list.Add(new FriendCellData(row));
        }
    }
}
