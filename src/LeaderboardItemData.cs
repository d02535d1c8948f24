/*
 * One leaderboard row, read from a single dictionary that holds the rank, the value and the
 * player's own fields side by side.
 */
using System.Collections.Generic;
using Studio;

public class LeaderboardItemData
{
    public int Rank;
    public long Value;
    public PlayerBaseInfo Player;

    public LeaderboardItemData(Dictionary<string, object> data)
    {
        this.Rank = Utils.Get<int>(data, "rank");
        this.Value = Utils.Get<long>(data, "value");
        this.Player = new PlayerBaseInfo(data);
    }
}
