using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// One fish path: which side it starts from, how many fish a parade on it carries, where it is
/// placed, and the fun animations its fish play along the way.
/// </summary>
public class FishPathChild
{
    public bool IsLeft;
    public bool IsSpecial;
    public int FishNum;
    public Vector3 StartPos;
    public Vector3 Scale;
    public List<FrameInfo> FunList;

    /// <summary>
    /// {"is_left": 1, "is_special": 0, "fish_num": 3, "start_pos": "x:y:z", "scale": "x:y:z",
    /// "fun_list": [{"anim_name": "fun", "start": 2.5}, ...]}.
    /// </summary>
    public FishPathChild Parse(Dictionary<string, object> data)
    {
        IsLeft = Utils.ToBool(Utils.Get<int>(data, "is_left"));
        IsSpecial = Utils.ToBool(Utils.Get<int>(data, "is_special"));
        FishNum = Utils.Get<int>(data, "fish_num");
        StartPos = (Utils.Get<string>(data, "start_pos") ?? "0:0:0").ToVector3();
        Scale = (Utils.Get<string>(data, "scale") ?? "1:1:1").ToVector3();
        FunList = new List<FrameInfo>();
        foreach (Dictionary<string, object> fun in Utils.Get<List<object>>(data, "fun_list") ?? new List<object>())
        {
            FunList.Add(new FrameInfo { AnimName = Utils.Get<string>(fun, "anim_name"), Start = Utils.Get<float>(fun, "start") });
        }
        return this;
    }
}
