using System.Collections.Generic;
using Studio;
using UnityEngine;

/// <summary>
/// Where a king fish wears its crown: the bone path and the crown's local position, rotation and
/// scale ("x:y:z").
/// </summary>
public class FishAnimationData
{
    public string CrownPath;
    public Vector3 CrownPos;
    public Vector3 CrownRotation;
    public Vector3 CrownScale;

    public FishAnimationData(Dictionary<string, object> data)
    {
        this.CrownPath = Utils.Get<string>(data, "crown_path");
        this.CrownPos = Utils.Get<string>(data, "crown_pos").ToVector3();
        this.CrownRotation = Utils.Get<string>(data, "crown_rotation").ToVector3();
        this.CrownScale = Utils.Get<string>(data, "crown_scale").ToVector3();
    }
}
