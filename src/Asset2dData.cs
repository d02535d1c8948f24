using System.Collections.Generic;
using Studio;

/// <summary>
/// A 2D asset the player can pick (avatar, border...): its id and sprite name.
/// </summary>
public class Asset2dData
{
    public string Id;
    public string Asset;

    public Asset2dData(Dictionary<string, object> data)
    {
        this.Id = Utils.Get<string>(data, "id");
        this.Asset = Utils.Get<string>(data, "asset");
    }
}
