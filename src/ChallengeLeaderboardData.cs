/*
 * One challenge leaderboard row: rank and battle points, with the same dictionary also filling the
 * player's base info.
 */
using System.Collections.Generic;
using Studio;

public class ChallengeLeaderboardData
{
    public int Rank;
    public long BattlePoint;
    public PlayerBaseInfo Player;

    public ChallengeLeaderboardData(Dictionary<string, object> data)
    {
        this.Rank = Utils.Get<int>(data, "rank");
        this.BattlePoint = Utils.Get<long>(data, "battle_point");
        this.Player = new PlayerBaseInfo(data);
    }
}
