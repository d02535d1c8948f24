/*
 * Reads one challenge or tournament entry from the data config. The constructor reads the scalar
 * fields by key and turns the optional "rewards" and "buy_more" arrays into typed lists, which
 * stay empty when the key is absent.
 */
using System.Collections.Generic;
using Studio;
using Studio.BC;

/// <summary>
/// A challenge (or tournament) of the data config: fee, duration in seconds, prizes and the
/// bullet packs it sells.
/// </summary>
public class ChallengeData
{
    public int Id;
    public int BattleID;
    public string LocId;
    public string Trophy;
    public long RegisterFee;
    public Currency RegisterFeeType;
    public int BattleDuration;
    public int MaxJoinTime;
    /// <summary>
    /// The constructor never sets this, so it starts false.
    /// </summary>
    public bool IsUpdatedLeaderboard;
    public List<ChallengeRewardData> rewards = new List<ChallengeRewardData>();
    public List<BuyMoreData> BuyMoreListData = new List<BuyMoreData>();

    public ChallengeData(Dictionary<string, object> data)
    {
        this.Id = Utils.Get<int>(data, "id");
        this.BattleID = Utils.Get<int>(data, "battle_id");
        this.LocId = Utils.Get<string>(data, "loc_id");
        this.Trophy = Utils.Get<string>(data, "trophy");
        this.RegisterFee = Utils.Get<long>(data, "register_fee");
        // The config's integer is cast to Currency as it stands.
        this.RegisterFeeType = (Currency)Utils.Get<int>(data, "register_fee_type");
        this.BattleDuration = Utils.Get<int>(data, "battle_duration");
        this.MaxJoinTime = Utils.Get<int>(data, "max_join_time");
        var list = Utils.Get<List<object>>(data, "rewards");
        if (list != null)
        {
            // Each element is cast to a dictionary; an element of any other kind throws
            // InvalidCastException.
            foreach (Dictionary<string, object> item in list)
            {
                rewards.Add(new ChallengeRewardData(item));
            }
        }
        list = Utils.Get<List<object>>(data, "buy_more");
        if (list != null)
        {
            foreach (Dictionary<string, object> item in list)
            {
                BuyMoreListData.Add(new BuyMoreData().Parse(item));
            }
        }
    }
}
