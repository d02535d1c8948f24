using System;
using System.Collections.Generic;
using Studio;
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
        SFConnection = BCExternalClient.Api;
        BCExternalClient.Api.RegisterDispatchEvent(onServerResponse, onDisconnect);
    }

    public void LoginRaw(string ip, int port, string zone, int serverId)
    {
        // The endpoint comes from the caller (e.g. the lobby's "serverData"); the account's name
        // and token log in, and the zone's room is joined by the server.
        LoginSmartFox(ip, port, BCModel.Api.AccountInfo.BaseUserName, BCModel.Api.AccountInfo.LoginToken, serverId, zone,
            BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
    }

    public void ChangeSecretKeys(Dictionary<string, object> data)
    {
        SecretKeys.Clear();
        SecretKeys.Add("key1", Utils.Get<string>(data, "key1"));
        SecretKeys.Add("key2", Utils.Get<string>(data, "key2"));
        SecretKeys.Add("key3", Utils.Get<string>(data, "key3"));
    }

    public void SendRequest(string cmd, params object[] inputParams)
    {
        SendServerRequest(cmd, inputParams);
    }

    public void SendRequest(Action<Dictionary<string, object>> onComplete, string cmd, params object[] inputParams)
    {
        SendServerRequest(onComplete, cmd, inputParams);
    }
}
