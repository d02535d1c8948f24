using System.Collections.Generic;
using Studio;

/// <summary>
/// Keeps the notify badges of the lobby: GET_ALL_NOTIFY_DATA's "notifies" list replaces them, and
/// DoneNotify drops those of a type once the player has seen it.
/// </summary>
public class BCNotifyController
{
    private static BCNotifyController _api;
    public static BCNotifyController Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCNotifyController();
            }
            return _api;
        }
    }

    public List<BCNotifyData> ListNotify = new List<BCNotifyData>();

    public void Update(Dictionary<string, object> data)
    {
        ListNotify.Clear();
        var notifies = data.Get<List<object>>("notifies");
        if (notifies == null) return;
        foreach (Dictionary<string, object> notify in notifies)
        {
            ListNotify.Add(new BCNotifyData(notify));
        }
    }

    public void DoneNotify(EnumNotifyType type)
    {
        ListNotify.RemoveAll(x => x.Type == type);
    }
}
