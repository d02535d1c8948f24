using System.Collections.Generic;

/// <summary>
/// Keeps the notify badges of the lobby (GET_ALL_NOTIFY_DATA).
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

    public void Update(Dictionary<string, object> data)
    {
        // TODO: lobby
    }

    public void DoneNotify(EnumNotifyType type)
    {
        // TODO: lobby
    }
}
