using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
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
    /// The private messages of this session by friend ("UserID"), sent and received, each as the
    /// chat shows it ("nick: text"). Unread holds the friends whose messages came since their chat
    /// tab was last selected; OnPrivateMessage tells of each message that comes.
    /// </summary>
    public readonly Dictionary<int, List<string>> Messages = new Dictionary<int, List<string>>();
    public readonly HashSet<int> Unread = new HashSet<int>();
    public Action<int> OnPrivateMessage;

    /// <summary>
    /// Logs in to the current server's chat endpoint ("chat_config"), when the server has one.
    /// </summary>
    public void Init()
    {
        var account = BCModel.Api.AccountInfo;
        var chat = account.CurrentServer.ChatServer;
        if (string.IsNullOrEmpty(chat.ip)) return;
        Init(chat.ip, chat.port, account.BaseUserName, chat.serverId, account.LoginToken, chat.zone, chat.Room, BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
        // A login on the open connection keeps its listeners, a new connection has none.
        sm.RemoveEventListener(SFSEvent.PRIVATE_MESSAGE, OnPrivateMessageEvent);
        sm.AddEventListener(SFSEvent.PRIVATE_MESSAGE, OnPrivateMessageEvent);
    }

    public void SendPrivateMessage(int userId, string text)
    {
        var nick = BCModel.Api.Player.InfoBase.Nick;
        sendPrivateChat(userId, text, nick);
        if (!string.IsNullOrEmpty(text))
        {
            AddMessage(userId, nick, text);
        }
    }

    /// <summary>
    /// The sender puts its nick in the message's data ("username"), as sendPrivateChat does.
    /// </summary>
    private void OnPrivateMessageEvent(BaseEvent evt)
    {
        var sender = (User)evt.Params["sender"];
        AddMessage(sender.Id, ((SFSObject)evt.Params["data"]).GetUtfString("username"), (string)evt.Params["message"]);
        Unread.Add(sender.Id);
        OnPrivateMessage?.Invoke(sender.Id);
    }

    private void AddMessage(int userId, string nick, string text)
    {
        if (!Messages.ContainsKey(userId))
        {
            Messages[userId] = new List<string>();
        }
        Messages[userId].Add(nick + ": " + text);
    }
}
