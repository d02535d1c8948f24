using System.Collections.Generic;
using Studio;

/// <summary>
/// A PK event of the data config: entry fee, players per match and the prizes keyed by rank.
/// </summary>
public class BCPKData
{
    public long Fee;
    public int FeeType;
    public int UserPerMatch;
    public Dictionary<int, BCPKPriceData> PricePool = new Dictionary<int, BCPKPriceData>();

    public BCPKData(Dictionary<string, object> data)
    {
        this.Fee = Utils.Get<long>(data, "fee");
        this.FeeType = Utils.Get<int>(data, "fee_type");
        this.UserPerMatch = Utils.Get<int>(data, "user_per_match");
        var prices = Utils.Get<List<object>>(data, "price_pool");
        if (prices != null)
        {
            foreach (Dictionary<string, object> price in prices)
            {
                PricePool[Utils.Get<int>(price, "rank")] = new BCPKPriceData(price);
            }
        }
    }
}
