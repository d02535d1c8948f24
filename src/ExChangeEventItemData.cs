using System.Collections.Generic;

public class ExChangeEventItemData
{
    public ExChangeEventItemData Parse(Dictionary<string, object> data)
    {
        // TODO: popups
        return this;
    }
}
