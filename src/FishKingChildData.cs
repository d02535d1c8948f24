using System.Collections.Generic;
using Studio;

/// <summary>
/// The fish kind a king fish takes with it when caught.
/// </summary>
public class FishKingChildData
{
    public int FishChildId;

    public FishKingChildData(Dictionary<string, object> data)
    {
        this.FishChildId = Utils.Get<int>(data, "fish_child_id");
    }
}
