/*
 * Holds one game server's listing parsed from a server dictionary, plus the battle and chat
 * connection endpoints nested in it. ServerData.Parse copies the flat fields, then passes the
 * optional battle_config and chat_config sub-dictionaries to ExternalConnectionData instances that
 * are created on first access. The connection parsers read serverId from
 * BCModel.Api.AccountInfo.CurrentServer, so that account state must be set before parsing.
 */
using System.Collections.Generic;
using Studio;
using Studio.BC;

public class ServerData
{
    public string LastNickLogin, LastTimeLogin;
    public int Id;
    public string Code;
    public string Name;
    public EnumServerStatus Status;
    public EnumServerSignal Signal;
    public string Ip;
    public int Port;
    public string Zone;
    public string WebServiceUrl;
    ExternalConnectionData _battleServer;
    ExternalConnectionData _chatServer;
    public int PortWebGL;

    /// <summary>
    /// Created on first read and kept, so Parse can fill it in place and callers never see null
    /// even when battle_config was absent.
    /// </summary>
    public ExternalConnectionData BattleServer
    {
        get
        {
            if (_battleServer == null)
            {
                _battleServer = new ExternalConnectionData();
            }
            return _battleServer;
        }
    }

    public ExternalConnectionData ChatServer
    {
        get
        {
            if (_chatServer == null)
            {
                _chatServer = new ExternalConnectionData();
            }
            return _chatServer;
        }
    }

    /// <summary>
    /// Returns this so a new instance can be parsed and used in one expression. An absent
    /// battle_config or chat_config leaves the existing connection object untouched.
    /// </summary>
    public ServerData Parse(Dictionary<string, object> data)
    {
        this.Id = data.Get<int>("serverId", true);
        this.Code = data.Get<string>("serverCode", true);
        this.Name = data.Get<string>("serverName", true);
        this.Signal = (EnumServerSignal) data.Get<int>("serverSignal", true);
        this.Status = (EnumServerStatus) data.Get<int>("serverStatus", true);
        this.Ip = data.Get<string>("serverIP", true);
        this.Zone = data.Get<string>("serverZone", true);
        this.LastTimeLogin = data.Get<string>("lastTimeLogin", true);
        this.LastNickLogin = data.Get<string>("nick", true);
        this.Port = data.Get<int>("serverPort", true);

        // Each nested config is parsed only when present; otherwise the connection keeps its
        // previous or default field values.
        Dictionary<string, object> battleServerData = data.Get<Dictionary<string, object>>("battle_config", true);
        if (battleServerData != null)
        {
            this.BattleServer.Parse(battleServerData);
        }

        Dictionary<string, object> chatServerData = data.Get<Dictionary<string, object>>("chat_config", true);
        if (chatServerData != null)
        {
            this.ChatServer.ParseChatServer(chatServerData);
        }

        return this;
    }
}

public class ExternalConnectionData
{
    public string Name;
    public string ip;
    public int port;
    public string zone;
    public int serverId;
    public string Room;   

    public ExternalConnectionData() { }

    public ExternalConnectionData(Dictionary<string, object> data) { Parse(data);  }

    public void Parse(Dictionary<string, object> data)
    {
        ip = data.Get<string>("ip", true);
        port = data.Get<int>("port", true);
        zone = data.Get<string>("zone", true);
        // serverId comes from the account's current server, not from data, so a ServerData parsed
        // for another server still gets the current server's Id here.
        serverId = BCModel.Api.AccountInfo.CurrentServer.Id;
        Name = data.Get<string>("name", true);
        Room = data.Get<string>("room", true);
    }
    /// <summary>
    /// Reads the same keys as Parse, including serverId from the account's current server.
    /// </summary>
    public void ParseChatServer(Dictionary<string, object> data)
    {
        ip = data.Get<string>("ip", true);
        port = data.Get<int>("port", true);
        zone = data.Get<string>("zone", true);
        serverId = BCModel.Api.AccountInfo.CurrentServer.Id;
        Name = data.Get<string>("name", true);
        Room = data.Get<string>("room", true);
    }
}
