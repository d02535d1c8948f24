using System.Collections.Generic;
using Studio;
using Studio.BC;

/// <summary>
/// A VIP level: its description key with parameters and the gun it grants (ID 0 when none).
/// </summary>
public class VipItemData
{
    public int Level;
    public string Desc;
    public List<string> LocParams = new List<string>();
    public GunKindInfo Gun;

    public VipItemData(Dictionary<string, object> data, GunConfigData skins)
    {
        this.Level = Utils.Get<int>(data, "level");
        this.Desc = Utils.Get<string>(data, "desc");
        var locParams = Utils.Get<List<object>>(data, "loc_params");
        if (locParams != null)
        {
            foreach (var p in locParams)
            {
                LocParams.Add(p.ToString());
            }
        }
        this.Gun = skins.GetGunBaseOnGunID(Utils.Get<int>(data, "gun_id")) ?? new GunKindInfo();
    }
}
