using System;
using System.Collections.Generic;
using Studio.BC;

public class BCPKService : BCBaseService
{
    private static BCPKService _api;
    public static BCPKService Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCPKService();
            }
            return _api;
        }
    }

    public void SendRequest(Action<Dictionary<string, object>> onComplete, string cmd, params object[] inputParams)
    {
        // PK_EVENT_START comes on the lobby connection, and the PK rooms are the lobby server's.
        SFConnection = SmartfoxServerClient.Api;
        SendServerRequest(onComplete, cmd, inputParams);
    }
}
