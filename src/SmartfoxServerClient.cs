/*
 * Wraps a SmartFox connection in a lazily created singleton that survives scene loads; it
 * connects, logs in, optionally joins a room and then exchanges extension commands with the
 * server. The public Send overloads queue commands, and LateUpdate sends one per frame. Successful
 * replies from onExtensionResponse are queued within size limits and handled one per LateUpdate:
 * each goes first to the registered dispatch callback, then to its command's success or error
 * callback, which are then forgotten. SmartFox events are processed in FixedUpdate because the
 * instance runs in thread-safe mode. Nothing queued goes out until Init has created and connected
 * the instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using Studio.BC;
using UnityEngine.UI;
using Studio;

public class SmartfoxServerClient : MonoBehaviour
{
    private static SmartfoxServerClient _api;
    /// <summary>
    /// Keys of the custom data that Login attaches to the LoginRequest.
    /// </summary>
    private const string KeyLanguage = "language";
    private const string KeyVersion = "version";
    private const string KeyToken = "token";
    private const string KeyServerId = "serverId";
    private const string KeyGM = "gm";
    private const string KeyPassworkd = "pass";

    /// <summary>
    /// Connection settings stored by Init and replayed by Reconnect; _language, _versionCode and
    /// _token are set only by the nine-argument Init, so a reconnect keeps them.
    /// </summary>
    private string _userName;
    private string _password;
    private string _zoneName;
    private string _roomName;
    private string _serverIp;
    private int _serverPort;
    private string _language;
    private string _versionCode;
    private string _token;
    private int _serverId;

    /// <summary>
    /// Created in Init and set to null after a sign-up reply; while it is null, Send() logs and
    /// leaves the queue untouched.
    /// </summary>
    protected SmartFox sm;

    /// <summary>
    /// One-shot callback that RaiseReconnect fires after a login, a login error or a failed
    /// connect, then clears.
    /// </summary>
    private Action _onReconnectCompleteAction;
    private Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> _onServerCommand;
    private Action<string, string> _onDisconect;

    /// <summary>
    /// Outgoing requests, drained one per LateUpdate by Send().
    /// </summary>
    private Queue<RequestData> _queue;
    /// <summary>
    /// Successful extension replies, handled one per LateUpdate.
    /// </summary>
    private Queue<ResponseData> _dataResponseQueue;
    /// <summary>
    /// Holds at most one waiting success callback per command name. An entry blocks further
    /// callback-based sends of that command until its reply is handled, an error reply arrives, the
    /// request is dropped while offline, or RemoveListenerCommand is called.
    /// </summary>
    private Dictionary<string, Action<Dictionary<string, object>>> _listener;
    private Dictionary<string, Action> _listenerError;
    private List<string> _ignoreCatchFishCommandsList = new List<string>();
    private List<string> _ignoreSendCommandList = new List<string>();
    private List<string> _ignoreResponseCommandList = new List<string>();

    public Action<int> OnConnectionRetryAction;
    public Action OnConnectionResumAction;
    public Action<int> OnPingPongAction;

    /// <summary>
    /// Set only by OnApplicationQuit while it waits for the disconnect; while it is true LateUpdate
    /// sends nothing, and onConnectionLost clears it instead of reporting.
    /// </summary>
    private bool _disconnecting;
    private bool _allowQuitting;

    private int _reconnectTime;
    /// <summary>
    /// True between CONNECTION_RETRY and a resume or loss; while it is true, queued requests wait
    /// instead of being sent.
    /// </summary>
    private bool _isReconnecting;
    private bool _isGM;
    private bool _isPause;

    /// <summary>
    /// Creates a GameObject named "smartfox" with this component on first access. Only _listener is
    /// created here; the queues and _listenerError come from Init. After Reset destroys the object,
    /// Unity's overloaded null comparison makes _api equal null, so the next access builds a new
    /// instance.
    /// </summary>
    public static SmartfoxServerClient Api
    {
        get
        {
            if (_api == null)
            {
                var go = new GameObject();
                go.name = "smartfox";
                _api = go.AddComponent<SmartfoxServerClient>();
                DontDestroyOnLoad(go);

                _api._listener = new Dictionary<string, Action<Dictionary<string, object>>>();
            }

            return _api;
        }
    }

    /// <summary>
    /// With ThreadSafeMode on, SmartFox holds its events until ProcessEvents, so every handler
    /// below runs here on the main thread at the fixed-step rate.
    /// </summary>
    void FixedUpdate()
    {
        if (sm != null)
        {
            sm.ProcessEvents();
        }
    }

    void LateUpdate()
    {
        // Sends at most one queued request per frame, and none while quitting or while the SDK
        // retries the connection.
        if(!_disconnecting && !_isReconnecting && _queue != null && _queue.Count > 0)
        {
            if (BCConfig.Api.IsShowSendAndResponseQueue)
            {
                DebugX.Log("_queue.Count: " + _queue.Count);
                
                // The debug dump numbers queued requests from "1", each listed as its command
                // followed by its flattened key/value arguments.
                Dictionary<string, object> listItem = new Dictionary<string, object>();
                int i = 0;

                foreach (RequestData request in _queue)
                {
                    i++;
                    List<object> item = new List<object>();
                    item.Add(request.Cmd);
                    foreach (object obj in request.RequestParam)
                    {
                        item.Add(obj);
                    }

                    listItem.Add(i.ToString(), item);
                }

                DebugX.Log("listItem:" + Utils.DeepTrace(listItem, 0));
            }

            Send();
        }

        if(_dataResponseQueue != null && _dataResponseQueue.Count > 0)
        {
            // Only one reply is handled per frame, so a burst of five replies takes five frames.
            var data = _dataResponseQueue.Dequeue();

            if (BCConfig.Api.IsShowSendAndResponseQueue)
            {
                // The dump runs after the dequeue, so it lists only the replies still waiting.
                DebugX.Log("_dataResponseQueue.Count: " + _dataResponseQueue.Count);

                Dictionary<string, object> listResponseItem = new Dictionary<string, object>();
                int i = 0;

                foreach (ResponseData response in _dataResponseQueue)
                {
                    i++;
                    List<object> item = new List<object> { response.Cmd, SfsObjectUtils.FromSFSObject(response.Data) };

                    listResponseItem.Add(i.ToString(), item);
                }

                DebugX.Log("listResponseItem: " + Utils.DeepTrace(listResponseItem, 0));
            }

            var content = SfsObjectUtils.FromSFSObject(data.Data);

            if (BCConfig.Api.IsShowServerResponseCommand)
            {
                DebugX.Log($"=====> extensiondata:: cmd:                  {data.Cmd}=>\n\n" + Utils.DeepTrace(content, 0));
            }

            // The dispatch callback receives this no-op when no success callback is registered, so
            // it can always be invoked.
            var dispatchBackAction = new Action<Dictionary<string, object>>((a) =>
            {
                // Only to dispatch back
            });

            if (_listener.ContainsKey(data.Cmd) && _listener[data.Cmd] != null)
            {
                dispatchBackAction = _listener[data.Cmd];
            }

            if(_onServerCommand == null)
            {
            }
            else
            {
                // The dispatch callback gets the converted content and the success callback (or
                // the no-op) before the per-command callbacks below run.
                _onServerCommand(data.Cmd, content, dispatchBackAction);
            }

            // An "ec" value of 0 selects the success callback; any other value selects the error
            // callback.
            var code = Utils.Get<int>(content, "ec");

            // Commands sent without a callback have no entry here and reach only the dispatch
            // callback.
            if (_listener.ContainsKey(data.Cmd))
            {
                if (code == 0)
                {
                    // no error
                    if (_listener[data.Cmd] != null)
                    {
                        _listener[data.Cmd](content);
                    }
                }
                else
                {     
                    // has error
                    if (_listenerError.ContainsKey(data.Cmd) && _listenerError[data.Cmd] != null)
                    {
                        _listenerError[data.Cmd]();
                    }
                }
            }

			// Both callbacks are removed after one reply whatever its code, so each callback-based
			// Send is answered at most once and the command can be sent again.
			if(_listener.ContainsKey(data.Cmd))
			{
            	_listener.Remove(data.Cmd);
			}
			
			if(_listenerError.ContainsKey(data.Cmd))
			{
            	_listenerError.Remove(data.Cmd);
			}
        }
    }

    /// <summary>
    /// The first quit while connected disconnects, cancels the quit and leaves DelayedQuit to quit
    /// again. When Application.Quit re-enters here, either the _disconnecting check returns early
    /// or _allowQuitting is already true, so that second quit is not cancelled.
    /// </summary>
    void OnApplicationQuit()
    {
        if (_disconnecting) return;
        DebugX.Log("SmartFoxManager OnApplicationQuit");
        if (sm != null && sm.IsConnected)
        {
            _disconnecting = true;
            Disconnect();
            StartCoroutine("DelayedQuit");
            if (!_allowQuitting)
            {
                DebugX.Log("Cancelled Quit");
                Application.CancelQuit();
            }
        }
        else return;
        DebugX.Log("End of SmartFoxManager OnAppQuit");
    }

    IEnumerator DelayedQuit()
    {
        DebugX.Log("Delayed Quit");
        Screen.fullScreen = false;
        int maxTries = 3;
        int tries = 0;
        // Because of ++tries the loop runs at most three times: tries 1, 2 and 3 pass and 4 fails.
        // The quit therefore comes after about three seconds at most, sooner if onConnectionLost
        // clears _disconnecting.
        while (_disconnecting && ++tries <= maxTries)
        {
            DebugX.Log("Hanlding Disconnect");
            yield return new WaitForSeconds(1f);
        }
        _allowQuitting = true;
        DebugX.Log("Allowing Quitting");
        Application.Quit();
    }

    public bool IsConnected
    {
        get { return sm != null && sm.IsConnected; }
    }

    /// <summary>
    /// Does not disconnect sm first; the next Api access creates a fresh client that has not been
    /// initialised.
    /// </summary>
    public void Reset()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Replaces any earlier callbacks. onCommand sees every reply handled in LateUpdate, and
    /// onDisconect gets a ConnectionLostType name and a reason string.
    /// </summary>
    public void RegisterDispatchEvent(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onCommand, 
        Action<string, string> onDisconect = null)
    {
        _onServerCommand = onCommand;
        _onDisconect = onDisconect;
    }

    /// <summary>
    /// Lets callers pump SmartFox events outside FixedUpdate; does nothing before Init.
    /// </summary>
    public void ProcessEvents()
    {
        if (sm == null) return;
        sm.ProcessEvents();
    }

    /// <summary>
    /// GM logins send only the GM flag and the password in the custom data. Other logins send the
    /// lower-cased language, the version and the token when they are non-empty, plus the server id,
    /// which is always sent, 0 included.
    /// </summary>
    private void Login()
    {
        DebugX.Log("Login...Zone::" + _zoneName + "/User::" + _userName + "/Language::" + _language + "/Version::" + _versionCode);

        var payload = new SFSObject();

        if (_isGM)
        {
            payload.PutBool(KeyGM, _isGM);
            payload.PutUtfString(KeyPassworkd, _password);
        }
        else
        {
            if (!string.IsNullOrEmpty(_language))
            {
                payload.PutUtfString(KeyLanguage, _language.ToLower());
            }

            if (!string.IsNullOrEmpty(_versionCode))
            {
                payload.PutUtfString(KeyVersion, _versionCode);
            }

            if (!string.IsNullOrEmpty(_token))
            {
                payload.PutUtfString(KeyToken, _token);
            }

            if (_isGM)
            {
                payload.PutBool(KeyGM, _isGM);
            }

            payload.PutInt(KeyServerId, _serverId);
        }

        sm.Send(new LoginRequest(_userName, _password, _zoneName, payload));
    }

    /// <summary>
    /// When already connected this logs in at once; otherwise the CONNECTION event reaches
    /// onConnection, which logs in on success.
    /// </summary>
    private void Connect()
    {
        if (!sm.IsConnected)
        {
            DebugX.Log("Connect...Ip::" + _serverIp + "/Port::" + _serverPort);
            sm.Connect(_serverIp, _serverPort);
        }
        else
        {
            Login();
        }
    }

    public void LogOut()
    {
        if (sm == null) return;
        sm.Send(new LogoutRequest());
    }

    /// <summary>
    /// Every listener is removed first, so this client-side disconnect never reaches
    /// onConnectionLost, and the instance stays silent until Init subscribes a new one.
    /// </summary>
    public void Disconnect()
    {
        if (sm == null) return;

        DebugX.Log("On Client Disconnect");
        sm.RemoveAllEventListeners();
        sm.Disconnect();
    }

    /// <summary>
    /// When a room was joined before, its id is passed as the room to leave, with an empty room
    /// password.
    /// </summary>
    private void JoinRoom()
    {
        DebugX.Log("Joining room: " + _roomName);
		
		sm.Send((sm.LastJoinedRoom == null) ? new JoinRoomRequest(_roomName) : new JoinRoomRequest(_roomName, "", sm.LastJoinedRoom.Id));
    }

    /// <summary>
    /// Player login: the token is also passed on as the login password, so it reaches the server
    /// both as the password and in the payload; GM mode is always off.
    /// </summary>
    public void Init(string serverIp, int serverPort, string userName, int serverId, string token, string zoneName, string roomName, string language, string version)
    {
        _language = language;
        _versionCode = version;
        _token = token;

        Init(serverIp, serverPort, userName, serverId, token, zoneName, roomName, false);
    }

    /// <summary>
    /// Both queues and both callback maps are re-created, so anything queued or waiting from an
    /// earlier session is discarded. A still-connected instance just logs in again; otherwise the
    /// old listeners are removed, a new instance is built and subscribed, and it connects.
    /// </summary>
    public void Init(string serverIp, int serverPort, string userName, int serverId, string password, string zoneName, string roomName, bool isGM = false)
    {
        _isGM = isGM;
        _userName = userName;
        _password = password;
        _zoneName = zoneName;
        _roomName = roomName;
        _serverIp = serverIp;
        _serverPort = serverPort;
        _serverId = serverId;

        _dataResponseQueue = new Queue<ResponseData>();
        _queue = new Queue<RequestData>();
        _listener = new Dictionary<string, Action<Dictionary<string, object>>>();
        _listenerError = new Dictionary<string, Action>();

        _isReconnecting = false;

        if (sm != null)
        {
            if (sm.IsConnected)
            {
                //jump from game again
                Login();
                return;
            }
            else
            {
                sm.RemoveAllEventListeners();
            }
        }

        // Keeps the client and its event processing running while the application is in the
        // background.
        Application.runInBackground = true;

        sm = CreateSmartFoxInstance();
        DebugX.Log("smarfox version:: " + sm.Version);
        
        sm.AddEventListener(SFSEvent.CONNECTION, onConnection);
        sm.AddEventListener(SFSEvent.CONNECTION_LOST, onConnectionLost);
        sm.AddEventListener(SFSEvent.CONNECTION_RETRY, onConnectionRetry);
        sm.AddEventListener(SFSEvent.CONNECTION_RESUME, onConnectionResume);
        sm.AddEventListener(SFSEvent.LOGIN, onLogin);
        sm.AddEventListener(SFSEvent.LOGIN_ERROR, onLoginError);
        sm.AddEventListener(SFSEvent.LOGOUT, onLogout);
        sm.AddEventListener(SFSEvent.ROOM_JOIN, onJoinRoom);
        sm.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, onJoinRoomError);
        sm.AddEventListener(SFSEvent.EXTENSION_RESPONSE, onExtensionResponse);
        sm.AddEventListener(SFSEvent.PING_PONG, onPingPong);

        Connect();
    }

    /// <summary>
    /// Replays the stored settings with GM mode off; the language, version and token from the last
    /// player Init are sent again. The callback fires once after the next login, login error or
    /// failed connect.
    /// </summary>
    public void Reconnect(Action onReconnectCompleteAction)
    {
        Disconnect();

        _onReconnectCompleteAction = onReconnectCompleteAction;

        Init(_serverIp, _serverPort, _userName, _serverId, _password, _zoneName, _roomName, false);
    }

    /// <summary>
    /// ThreadSafeMode queues SDK events for ProcessEvents in FixedUpdate; the Debug flag comes from
    /// BCConfig.
    /// </summary>
    public static SmartFox CreateSmartFoxInstance()
    {
        var type = UseWebSocket.WS;
        if (BCConfig.Api.ServiceConfigURL.Contains("https"))
        {
            type = UseWebSocket.WSS;
        }

        return new SmartFox
        {
            ThreadSafeMode = true,
            Debug = BCConfig.Api.IsDebug,
        };
    }

    #region Mmo

    /// <summary>
    /// Handlers are attached to the current instance only and null arguments are skipped.
    /// Disconnect removes all listeners and Init may create a new instance, so these handlers must
    /// be added again after a reconnect.
    /// </summary>
    public void InitMmo(EventListenerDelegate onUserVariablesUpdate, EventListenerDelegate onProximityUpdate)
    {
        if (sm == null) return;
        if(onUserVariablesUpdate != null)
        sm.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, onUserVariablesUpdate);
        // aoi
        if (onProximityUpdate != null)
            sm.AddEventListener(SFSEvent.PROXIMITY_LIST_UPDATE, onProximityUpdate);
    }

    /// <summary>
    /// Removal needs the same delegate instances that were passed to InitMmo.
    /// </summary>
    public void ClearSettingMmo(EventListenerDelegate onUserVariablesUpdate, EventListenerDelegate onProximityUpdate)
    {
        if (sm == null) return;
        if(onUserVariablesUpdate != null)
        sm.RemoveEventListener(SFSEvent.USER_VARIABLES_UPDATE, onUserVariablesUpdate);
        if (onProximityUpdate != null)
            sm.RemoveEventListener(SFSEvent.PROXIMITY_LIST_UPDATE, onProximityUpdate);
    }
    #endregion

    /// <summary>
    /// Frees the command for another callback-based Send; an error callback for it stays registered
    /// until a reply for the command removes it.
    /// </summary>
    public void RemoveListenerCommand(string cmd)
    {
        if (_listener.ContainsKey(cmd))
        {
            _listener.Remove(cmd);
        }
    }
    #region joinRoom

    protected virtual void OnJoinRoomSuccess(string roomName)
    {
        // The three lists are rebuilt on every room join. Before the first join they are empty.
        if (_ignoreCatchFishCommandsList == null)
        {
            _ignoreCatchFishCommandsList = new List<string>();
        }
        else
        {
            _ignoreCatchFishCommandsList.Clear();
        }

        // Sending any of these commands clears the battle controller's caught-fish list after the
        // request goes out.
        _ignoreCatchFishCommandsList.Add("USER_CATCH_FISH");
        _ignoreCatchFishCommandsList.Add("CHALLENGE_USER_CATCH_FISH");
        _ignoreCatchFishCommandsList.Add("PK_USER_CATCH_FISH");

        if (_ignoreSendCommandList == null)
        {
            _ignoreSendCommandList = new List<string>();
        }
        else
        {
            _ignoreSendCommandList.Clear();
        }

        // A non-empty config list replaces these defaults entirely. These are the commands whose
        // waiting callback a new Send may overwrite while a battle controller exists.
        if (BCConfig.Api.SmartfoxSendIgnoreCommandList != null && BCConfig.Api.SmartfoxSendIgnoreCommandList.Count > 0)
        {
            _ignoreSendCommandList.AddRange(BCConfig.Api.SmartfoxSendIgnoreCommandList);
        }
        else
        {
            _ignoreSendCommandList.Add("USER_FIRE");
            _ignoreSendCommandList.Add("USER_CATCH_FISH");
            _ignoreSendCommandList.Add("USE_SKILL_CATCH_FISH");
            _ignoreSendCommandList.Add("CHALLENGE_USER_FIRE");
            _ignoreSendCommandList.Add("CHALLENGE_USER_CATCH_FISH");
            _ignoreSendCommandList.Add("CHALLENGE_USE_SKILL_CATCH_FISH");
            _ignoreSendCommandList.Add("PK_USER_FIRE");
            _ignoreSendCommandList.Add("PK_USER_CATCH_FISH");
        }

        if (_ignoreResponseCommandList == null)
        {
            _ignoreResponseCommandList = new List<string>();
        }
        else
        {
            _ignoreResponseCommandList.Clear();
        }

        // Once more than MaxSmartFoxResponseCommandWithoutIgnoreCommands replies are queued,
        // onExtensionResponse drops replies to these commands.
        if (BCConfig.Api.SmartfoxResponseIgnoreCommandList != null && BCConfig.Api.SmartfoxResponseIgnoreCommandList.Count > 0)
        {
            _ignoreResponseCommandList.AddRange(BCConfig.Api.SmartfoxResponseIgnoreCommandList);
        }
        else
        {
            _ignoreResponseCommandList.Add("USER_FIRE");
            _ignoreResponseCommandList.Add("CHALLENGE_USER_FIRE");
            _ignoreResponseCommandList.Add("PK_USER_FIRE");
        }
    }
    #endregion
    #region Customer Events

    private void RaiseDisconnect(string type, string reason)
    {
        if (_onDisconect != null)
        {
            _onDisconect(type, reason);
        }
    }

    /// <summary>
    /// Cleared after the call so that a later login does not fire it again.
    /// </summary>
    private void RaiseReconnect()
    {
        if (_onReconnectCompleteAction != null)
        {
            _onReconnectCompleteAction();
            _onReconnectCompleteAction = null;
        }
    }

    #endregion
    #region Event listeners
    void onJoinRoomError(BaseEvent evt)
    {
        DebugX.Log("Join Room ErrorString");

        Disconnect();
        RaiseDisconnect(ConnectionLostType.JoinRoomError.ToString(), ClientDisconnectionReason.UNKNOWN);
    }

    void onLogout(BaseEvent evt)
    {
        DebugX.Log("Logout Success");
    }

    /// <summary>
    /// After disconnecting and reporting LoginError, this still fires the reconnect callback.
    /// </summary>
    void onLoginError(BaseEvent evt)
    {
        DebugX.Log("Login ErrorString:" + evt.Type);

        Disconnect();
        RaiseDisconnect(ConnectionLostType.LoginError.ToString(), ClientDisconnectionReason.UNKNOWN);

        // When login fail... still reconnect 
        RaiseReconnect();
    }

    /// <summary>
    /// A loss during the quit path only clears _disconnecting. Any other loss disconnects, which
    /// removes the listeners, and reports the SDK's "reason" parameter as DisconnectServer.
    /// </summary>
    void onConnectionLost(BaseEvent evt)
    {
        DebugX.LogError("onConnectionLost");
        _isReconnecting = false;
        if (_disconnecting)
        {
            _disconnecting = false;
        }
        else
        {
            DebugX.LogError("reason:: " + Utils.DeepTrace(evt.Params));
            Disconnect();
            //trigger check network
            RaiseDisconnect(ConnectionLostType.DisconnectServer.ToString(), ((IDictionary<string, object>)evt.Params)["reason"].ToString());
        }
    }

    /// <summary>
    /// Passes the reconnection seconds read at the last login, or 0 before the first login.
    /// </summary>
    void onConnectionRetry(BaseEvent evt)
    {
        DebugX.LogError("onConnectionRetry");
        _isReconnecting = true;
        if (OnConnectionRetryAction != null)
        {
            OnConnectionRetryAction(_reconnectTime);
        }
    }

    void onConnectionResume(BaseEvent evt)
    {
        DebugX.LogError("onConnectionResume");
        _isReconnecting = false;
        if (OnConnectionResumAction != null)
        {
            OnConnectionResumAction();
        }
    }

    void onConnection(BaseEvent evt)
    {
        bool success = (bool)((IDictionary<string, object>)evt.Params)["success"];
        DebugX.Log("On connecting...");

        if (success)
        {
            DebugX.Log("Connect Success");

            // Switches the request timeout to the in-game value once connected.
            BCConfig.Api.RequestTimeOut = BCConfig.Api.RequestTimeOutGame;
            Login();
        }
        else
        {
            DebugX.Log("Connect Failed");
            // A failed connect reports ConnectFail and still fires the reconnect callback.
            RaiseDisconnect(ConnectionLostType.ConnectFail.ToString(), ClientDisconnectionReason.UNKNOWN);
            RaiseReconnect();
        }
    }

    /// <summary>
    /// The reconnect callback runs before the room join is requested, so no room of this session is
    /// joined yet when it runs. The lag monitor enabled here produces the PING_PONG events for
    /// onPingPong. With no room name, the client stays logged in without joining.
    /// </summary>
    void onLogin(BaseEvent evt)
    {
        DebugX.Log("Login Success");
        _reconnectTime = sm.GetReconnectionSeconds();
        DebugX.Log("reconnect second:: " + _reconnectTime);
        sm.EnableLagMonitor(true);
        RaiseReconnect();
        if (string.IsNullOrEmpty(_roomName))
        {
            return;
        }

        JoinRoom();
    }

    /// <summary>
    /// The joined room's name is not compared with _roomName; any successful join rebuilds the
    /// ignore lists.
    /// </summary>
    void onJoinRoom(BaseEvent evt)
    {
        DebugX.Log("Join Room Success");
        var room = ((IDictionary<string, object>)evt.Params)["room"] as Room;

        if (room != null)
        {
            OnJoinRoomSuccess(room.Name);
        }
    }

    void onEnterRoom(BaseEvent evt)
    {
    }

    void onExitRoom(BaseEvent evt)
    {
    }

    void OnApplicationPause(bool pause)
    {
        _isPause = !pause;
    }

    /// <summary>
    /// A sign-up reply always ends the session: the instance is disconnected and dropped whether or
    /// not sign-up succeeded, and Init must run again before anything is sent.
    /// </summary>
    void onExtensionResponse(BaseEvent evt)
    {
        SFSObject dataObj = (SFSObject)evt.Params["params"];
        string cmd = (string)evt.Params["cmd"];

        // A reply that carries an "errorMessage" key is never queued; its waiting callbacks are
        // dropped, so the next Send for this command is accepted again.
        var isSuccess = !dataObj.ContainsKey("errorMessage");

        if (cmd == "$SignUp.Submit")
        {
            if (isSuccess)
            {
                DebugX.Log("Register complete successfully ... will disconnect now");
            }

            Disconnect();

            sm = null;
        }
        else
        {
            if (isSuccess)
            {

                // Example with a soft limit of 20 and a total of 50: a USER_FIRE reply arriving
                // while 25 are queued is dropped, but another command's reply is kept. At 51
                // queued, the oldest reply is dropped before the new one is added, so the queue
                // stays at 51.
                if (_dataResponseQueue.Count <= BCConfig.Api.MaxSmartFoxResponseCommandWithoutIgnoreCommands ||
                    (_dataResponseQueue.Count > BCConfig.Api.MaxSmartFoxResponseCommandWithoutIgnoreCommands &&
                    !_ignoreResponseCommandList.Contains(cmd)))
                {
                    if (_dataResponseQueue.Count > BCConfig.Api.MaxSmartFoxResponseCommandTotal)
                    {
                        _dataResponseQueue.Dequeue();
                    }

                    _dataResponseQueue.Enqueue(new ResponseData(cmd, dataObj));
                }
            }
            else
            {
                _listener.Remove(cmd);
                _listenerError.Remove(cmd);
            }
        }
    }

    #endregion


    #region Public APIs

    ///<summary>
    ///Save player variable data
    ///In: string key1, object value1, string key2, object value2....
    ///</summary>
    public void SendMmoVariable(params object[] keyValueHash)
    {
        if (sm == null)
        {
            DebugX.Log("Some error occurs, Smartfox server has not yet inited !");
            return;
        }

        if (!sm.IsConnected)
        {
            DebugX.Log("The game is not connected, please call Connect() before Send() !");
            return;
        }

        // A joined room is required, not just a login.
        if (sm.LastJoinedRoom == null)
        {
            DebugX.Log("Not yet login, please call Login() before Send() !");
            return;
        }

        // Arguments must alternate string key and value. An odd count makes keyValueHash[i + 1]
        // throw IndexOutOfRangeException, and a key that is not a string throws
        // InvalidCastException.
        var variables = new List<UserVariable>();
        for (int i = 0; i < keyValueHash.Length; i += 2)
        {
            variables.Add(new SFSUserVariable((string)keyValueHash[i], keyValueHash[i + 1]));
        }
        sm.Send(new SetUserVariablesRequest(variables));
    }

    public void Send(Action<Dictionary<string, object>> onComplete, string command, params object[] keyValueHash)
    {
        // While a callback is already waiting, commands in the ignore-send list replace it if a
        // battle controller exists; any other send is discarded, neither queued nor answered. For
        // example, two USER_FIRE sends queue two requests: the first reply calls the second
        // callback and removes it, so the second reply reaches only the dispatch callback.
        if (_listener.ContainsKey(command))
        {
            DebugX.Log("GameService has command:: " + command);

            if (_ignoreSendCommandList.Contains(command) && BCBattleController.Api != null)
            {
                _listener.Remove(command);
            }
            else
            {
                return;
            }
        }

        _listener.Add(command, onComplete);
        
        if (_queue == null)
            _queue = new Queue<RequestData>();
        _queue.Enqueue(new RequestData(command, keyValueHash));
    }

    /// <summary>
    /// While a success callback for the command is waiting, the send is rejected with no
    /// ignore-list exception. An error callback already stored for the command is kept, and the new
    /// onError is not registered.
    /// </summary>
    public void Send(Action<Dictionary<string, object>> onComplete, Action onError, string command, params object[] keyValueHash)
    {
        if (_listener.ContainsKey(command)) return;
        _listener.Add(command, onComplete);

        if(!_listenerError.ContainsKey(command))
        {
            _listenerError.Add(command, onError);
        }

        if (_queue == null)
            _queue = new Queue<RequestData>();
        _queue.Enqueue(new RequestData(command, keyValueHash));
    }

    /// <summary>
    /// Fire-and-forget: no callbacks are stored and the command is never rejected as a duplicate.
    /// Its reply reaches only the dispatch callback unless another send registered one.
    /// </summary>
    public void Send(string command, params object[] keyValueHash)
    {
        if (_queue == null)
            _queue = new Queue<RequestData>();
        _queue.Enqueue(new RequestData(command, keyValueHash));
    }

    /// <summary>
    /// Called only by LateUpdate with a non-empty queue; with no instance the request stays queued.
    /// </summary>
    void Send()
    {
        if (sm == null)
        {
            DebugX.Log("Some error occurs, Smartfox server has not yet inited !");
            return;
        }

        if (!sm.IsConnected)
        {
            // While disconnected the head request is logged and thrown away, one per frame, not
            // kept for later; its callbacks go with it.
            var dropped = _queue.Dequeue();
            DebugX.Log(dropped.Cmd);
            _listener.Remove(dropped.Cmd);
            _listenerError.Remove(dropped.Cmd);
            DebugX.Log("The game is not connected, please call Connect() before Send() !");
            return;
        }

        // The arguments become a dictionary by pairs, so keys must be unique strings. A repeated
        // key makes Dictionary.Add throw, and an odd count throws on the missing value.
        var requestData = _queue.Dequeue();
        var requestParam = new Dictionary<string, object>();
        for (int i = 0; i < requestData.RequestParam.Length; i += 2)
        {
            requestParam.Add((string)requestData.RequestParam[i], requestData.RequestParam[i + 1]);
        }

        var payload = SfsObjectUtils.FromHash(requestParam);

        if (BCConfig.Api.IsShowSendServerCommand)
        {
            DebugX.Log($"=====> Send cmd:                                  {requestData.Cmd}\n" + payload.GetDump());
        }

        sm.Send(new ExtensionRequest(requestData.Cmd, payload));
        
        //xóa các gói tin bắn cá cũ => special command when send return
        if (_ignoreCatchFishCommandsList.Contains(requestData.Cmd))
        {
            if (BCBattleController.Api != null)
                BCBattleController.Api.ListCatchedFishBaseOnGunID.Clear();
        }
    }

    /// <summary>
    /// The sender name travels as the "username" parameter of the message; empty text sends
    /// nothing.
    /// </summary>
    public void sendPublicChat(string mText, string namePlayer)
    {
        if (string.IsNullOrEmpty(mText))
            return;

        SFSObject parameters = new SFSObject();
        parameters.PutUtfString("username", namePlayer);

        PublicMessageRequest chatMessage = new PublicMessageRequest(mText, parameters);
        sm.Send(chatMessage);
    }

    /// <summary>
    /// The message goes to userId; userName only fills the "username" parameter.
    /// </summary>
    public void sendPrivateChat(int userId, string mText, string userName)
    {
        DebugX.Log("Send Chat...userId::" + userId + "/mText::" + mText + "/userName::" + userName);
        if (string.IsNullOrEmpty(mText))
            return;

        SFSObject parameters = new SFSObject();
        parameters.PutUtfString("username", userName);

        PrivateMessageRequest chatMessage = new PrivateMessageRequest(mText, userId, parameters);
        sm.Send(chatMessage);
    }

    /// <summary>
    /// Handles PING_PONG events, which start after EnableLagMonitor in onLogin, and passes the
    /// lagValue parameter on as an int.
    /// </summary>
    public void onPingPong(BaseEvent evt)
    {
        if (OnPingPongAction != null)
        {
            OnPingPongAction((int)evt.Params["lagValue"]);
        }
    }
    #endregion

}
