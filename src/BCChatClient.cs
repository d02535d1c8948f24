using UnityEngine;

/// <summary>
/// Socket client of the chat server, made on first use and kept alive across scene loads.
/// </summary>
public class BCChatClient : SmartfoxServerClient
{
    private static BCChatClient _api;
    public static BCChatClient Api
    {
        get
        {
            if (_api == null)
            {
                GameObject g = new GameObject("_BCChatClient");
                _api = g.AddComponent<BCChatClient>();
                GameObject.DontDestroyOnLoad(g);
            }
            return _api;
        }
    }

    /// <summary>
    /// Logs in to the current server's chat endpoint ("chat_config"), when the server has one.
    /// </summary>
    public void Init()
    {
        var account = BCModel.Api.AccountInfo;
        var chat = account.CurrentServer.ChatServer;
        if (string.IsNullOrEmpty(chat.ip)) return;
        Init(chat.ip, chat.port, account.BaseUserName, chat.serverId, account.LoginToken, chat.zone, chat.Room, BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
    }
}
