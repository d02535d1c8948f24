using System;
using System.Collections.Generic;
using Studio.BC;

/// <summary>
/// Socket service of the external (challenge/tournament) server.
/// </summary>
public class BCExternalService : BCBaseService
{
    private static BCExternalService _api;
    public static BCExternalService Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCExternalService();
            }
            return _api;
        }
    }

    public void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect)
    {
        // TODO: challenge
    }

    public void LoginRaw(string ip, int port, string zone, int serverId)
    {
        // TODO: challenge
    }

    public void ChangeSecretKeys(Dictionary<string, object> data)
    {
        // TODO: challenge
    }

    public void SendRequest(string cmd, params object[] inputParams)
    {
        // TODO: challenge
    }

    public void SendRequest(Action<Dictionary<string, object>> onComplete, string cmd, params object[] inputParams)
    {
        // TODO: challenge
    }
}
