using System.Collections.Generic;
using Studio;

/// <summary>
/// One leaderboard: its rows ("items") and the player's own row ("mine", empty when absent).
/// </summary>
public class LeaderboardGroupData
{
    public EnumLeaderboardType Type;
    public bool IsUpdatedData;
    public List<LeaderboardItemData> Items = new List<LeaderboardItemData>();
    public LeaderboardItemData Mine;

    public LeaderboardGroupData(Dictionary<string, object> data)
    {
        var items = Utils.Get<List<object>>(data, "items");
        if (items != null)
        {
            foreach (Dictionary<string, object> item in items)
            {
                Items.Add(new LeaderboardItemData(item));
            }
        }
        Mine = new LeaderboardItemData(Utils.Get<Dictionary<string, object>>(data, "mine"));
    }

    /// <summary>
    /// Takes over another group's rows and state, keeping this instance.
    /// </summary>
    public void Parse(LeaderboardGroupData data)
    {
        this.Type = data.Type;
        this.IsUpdatedData = data.IsUpdatedData;
        this.Items = data.Items;
        this.Mine = data.Mine;
    }
}
