using System;
using System.Collections.Generic;

/// <summary>
/// Posts web-service commands to BCConfig.WebUrl (see BCBaseService.SendWebRequest).
/// </summary>
public class BCWebService
{
    private static BCWebService _api;
    public static BCWebService Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCWebService();
            }
            return _api;
        }
    }

    /// <summary>
    /// keyValues is the flat list [k1, v1, k2, v2...] of the request fields.
    /// </summary>
    public void CallWebService(Action<Dictionary<string, object>> onComplete, Action<Dictionary<string, object>> onError, string command, params object[] keyValues)
    {
        // TODO: lobby
    }
}
