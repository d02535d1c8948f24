using System.Collections.Generic;
using Studio;

/// <summary>
/// One prize of a PK match: the cup image, the rank label key and the prize amount and currency.
/// </summary>
public class BCPKPriceData
{
    public string Asset;
    public string LocID;
    public long Price;
    public int PriceCurrency;

    public BCPKPriceData(Dictionary<string, object> data)
    {
        this.Asset = Utils.Get<string>(data, "asset");
        this.LocID = Utils.Get<string>(data, "loc_id");
        this.Price = Utils.Get<long>(data, "price");
        this.PriceCurrency = Utils.Get<int>(data, "price_currency");
    }
}
