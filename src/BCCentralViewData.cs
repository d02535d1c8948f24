using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// One button of the Central screen: label key, icon and size ("x:y:z"), and whether it shows.
/// </summary>
public class BCCentralViewData
{
    public int ID;
    public string Localize;
    public string IconName;
    public string Asset2d;
    public Vector3 Size;
    public bool IsEnable;

    public BCCentralViewData(Dictionary<string, object> data)
    {
        this.ID = Utils.Get<int>(data, "id");
        this.Localize = Utils.Get<string>(data, "localize") ?? string.Empty;
        this.IconName = Utils.Get<string>(data, "icon_name");
        this.Asset2d = Utils.Get<string>(data, "asset2d") ?? string.Empty;
        this.Size = Utils.Get<string>(data, "size").ToVector3();
        this.IsEnable = Utils.ToBool(Utils.Get<int>(data, "is_enable"));
    }
}
