using System.Collections.Generic;

/// <summary>
/// One exchange offer of the exchange event.
/// </summary>
public class ExChangeEventItemData
{
    public ExChangeEventItemData Parse(Dictionary<string, object> data)
    {
        // TODO: popups
        return this;
    }
}
