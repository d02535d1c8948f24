using System.Collections.Generic;
using Studio;

/// <summary>
/// One offer of the exchange event: the item given and the event currency it costs ("require").
/// </summary>
public class ExChangeEventItemData
{
    public ItemData Item;
    public int Require;

    public ExChangeEventItemData Parse(Dictionary<string, object> data)
    {
        Item = new ItemData(data);
        Require = Utils.Get<int>(data, "require");
        return this;
    }
}
