using System.Collections.Generic;
using Studio;

/// <summary>
/// A consumable of the data config; EffectValue is what using it gives (a gun or wing id, a
/// drop-rate suite id, an amount).
/// </summary>
public class ConsumableItemData : ItemData
{
    public string Name;
    public int EffectValue;

    public ConsumableItemData()
    {

    }

    public ConsumableItemData(Dictionary<string, object> data) : base(data)
    {
        this.Name = Utils.Get<string>(data, "name");
        this.EffectValue = Utils.Get<int>(data, "effect_value");
    }
}
