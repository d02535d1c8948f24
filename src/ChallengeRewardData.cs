using System.Collections.Generic;
using Studio;

/// <summary>
/// The prize of a rank range; Gold and Medal are common reward suite ids.
/// </summary>
public class ChallengeRewardData
{
    public int RankFrom;
    public int RankTo;
    public int Gold;
    public int Medal;

    public ChallengeRewardData(Dictionary<string, object> data)
    {
        this.RankFrom = Utils.Get<int>(data, "rank_from");
        this.RankTo = Utils.Get<int>(data, "rank_to");
        this.Gold = Utils.Get<int>(data, "gold");
        this.Medal = Utils.Get<int>(data, "medal");
    }
}
