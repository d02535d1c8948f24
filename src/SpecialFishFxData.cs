using System.Collections.Generic;
using Studio;

/// <summary>
/// The effect of a special fish (bomb, black hole, lightning, wheel) and its value: a fish count,
/// a radius or a drop-rate suite id, depending on the kind.
/// </summary>
public class SpecialFishFxData
{
    public string EffectName;
    public int EffectValue;

    public SpecialFishFxData(Dictionary<string, object> data)
    {
        this.EffectName = Utils.Get<string>(data, "effect_name");
        this.EffectValue = Utils.Get<int>(data, "effect_value");
    }
}
