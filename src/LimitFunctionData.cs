using System;
using System.Collections.Generic;
using Studio;

/// <summary>
/// A function locked until a level and VIP level; hidden_type "disable" shows it greyed out,
/// "hidden" hides it.
/// </summary>
public class LimitFunctionData
{
    public string FunctionName;
    public EnumLimitFunctionType Type;
    public HiddenType hiddenType;
    public int LevelUnlock;
    public int VipLeveUnlock;

    public LimitFunctionData(Dictionary<string, object> data)
    {
        this.FunctionName = Utils.Get<string>(data, "function_name");
        this.Type = (EnumLimitFunctionType)Utils.Get<int>(data, "type");
        Enum.TryParse(Utils.Get<string>(data, "hidden_type"), out hiddenType);
        this.LevelUnlock = Utils.Get<int>(data, "level_unlock");
        this.VipLeveUnlock = Utils.Get<int>(data, "vip_level_unlock");
    }
}
