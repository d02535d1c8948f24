/*
 * Acts as one persistent MonoBehaviour between the game service connection and the UI. Init hands
 * OnServerResponse, OnServerDisconnect, OnWebResponse and OnWebserviceError to BCGameService. Each
 * server push then reaches OnServerResponse, which forwards it to the registered ISServerResponse
 * listeners, turns error codes into a message box, and otherwise updates BCModel, caches or views
 * by command name. Other code reaches the instance through the lazily created Api property and
 * subscribes to its Action fields to hear about mail, resources, inventory, notifications and
 * challenge starts. The GET_USER_INFO response makes a session live, and Logout or a disconnect
 * tears that state down again. The remaining public methods wrap service requests behind a loading
 * indicator and open popups with the parsed response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Util;
using Studio.BC;
using Studio.Socket;
using UnityEngine;

namespace Studio.BC
{
    public class BCGameController : MonoBehaviour
    {
        /// <summary>
        /// Raised from the UPDATE_NEW_MAIL push with the parsed mails, and not raised when the push
        /// has no "mails" list. It is a plain delegate field, so assigning with = replaces every
        /// other handler instead of adding one.
        /// </summary>
        public Action<List<MailItemData>> OnUpdateNewMail;
        /// <summary>
        /// Raised after UPDATE_USER_RESOURCE has copied whichever fields were present into
        /// BCModel.Api.Player.InfoBase. Handlers get no arguments, so they must read the model
        /// rather than the payload.
        /// </summary>
        public Action OnUpdateUserResources;
        /// <summary>
        /// Receives the raw UPDATE_USER_RESOURCE payload, but only when
        /// BCConfig.Api.DemoGameState() is true at the moment the push arrives.
        /// </summary>
        public Action<Dictionary<string, object>> OnUpdateDemoResources;
        /// <summary>
        /// Receives the same raw payload as the demo handler, but only when
        /// BCConfig.Api.AllBattleGameState() is true. Both handlers can fire for one push if both
        /// states report true.
        /// </summary>
        public Action<Dictionary<string, object>> OnUpdateBattleResources;
        /// <summary>
        /// Called with the challenge id from CHALLENGE_NOTIFY_START, right after the notify popup
        /// has been requested.
        /// </summary>
        public Action<int> OnNotifyEnterChallengeBattle;
        /// <summary>
        /// Raised after the inventory model has applied an UPDATE_INVENTORY payload.
        /// </summary>
        public Action OnUpdateInventory;
        /// <summary>
        /// Gets the GET_ALL_NOTIFY_DATA payload after BCNotifyController has already been updated
        /// with it.
        /// </summary>
        public Action<Dictionary<string, object>> OnUpdateNotifyData;
        /// <summary>
        /// Static, so it is shared by every instance. It is set only in
        /// OnRegisterPushNotificationComplete, so InitPushNotification keeps going past its early
        /// return until the game server has answered a registration.
        /// </summary>
        static bool isInitPushNotification;

        /// <summary>
        /// Backing field for Api. Because Api tests it with Unity's object conversion, a destroyed
        /// controller counts as missing, and a new one is built on the next access.
        /// </summary>
        static BCGameController _api = null;

        public static BCGameController Api
        {
            get
            {
                // UnityEngine.Object's bool conversion is false for both a null reference and a
                // destroyed component.
                if (!_api)
                {
                    // Created on first access and kept through scene loads by DontDestroyOnLoad,
                    // so the same listeners, events and ping coroutine persist for the whole run.
                    var go = new GameObject("_BCGameController");
                    _api = go.AddComponent<BCGameController>();
                    DontDestroyOnLoad(go);
                }

                return _api;
            }
        }

        public void InitPushNotification()
        {
            try
            {
                if (isInitPushNotification)
                {
                    return;
                } //SDK dont allow init notification multiple times.

                // A config switch can turn push off entirely. Returning here leaves
                // isInitPushNotification false.
                if (global::BCConfig.isDisableOneSignal)
                {
                    return;
                }

                // A missing app id is logged and skipped. The OneSignal builder below is never
                // started, so no push handlers are registered.
                if (string.IsNullOrEmpty(global::BCConfig.NotificationAppId))
                {
                    DebugX.LogError("one-signal -> Push Notification not found AppId or PrpjectNumber");
                    return;
                }

                //if it is available platform -> init OneSignal
                OneSignal.StartInit(global::BCConfig.NotificationAppId)
                    .HandleNotificationOpened(HandleNotificationOpened)
                    .HandleNotificationReceived(HandleNotificationReceived)
                    .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
                    .EndInit();

                // Runs after EndInit. The OneSignal ids arrive later through the IdsAvailable
                // callback, not during this call.
                RegisterPushNotificationToServer();
            }
            catch (Exception e)
            {
                // Any exception during setup is logged and swallowed, so Init goes on to set the
                // sound key and load the scene.
                DebugX.LogError("one-signal -> InitPushNotification error:" + e.Message);
            }
        }

        void HandleNotificationReceived(OSNotification notification)
        {
        }

        // Gets triggered when the user opens the notification
        void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
        }

        /// <summary>
        /// Register with other server if need
        /// </summary>
        void RegisterPushNotificationToServer()
        {
            try
            {
                // IdsAvailable calls back asynchronously with the OneSignal player id and push
                // token. The account id is read inside that callback, so it is the user current
                // when the ids arrive, not when Init ran.
                OneSignal.IdsAvailable((playerId, pushToken) =>
                {
                    try
                    {
                        var accountId = BCModel.Api.AccountInfo.UserId;
                        BCGameService.Api.RegisterPushNotification(OnRegisterPushNotificationComplete, accountId, playerId,
                            pushToken);
                    }
                    catch (Exception e)
                    {
                        // A failure here happens inside the SDK callback. It is only logged, and
                        // the push flag stays false.
                        DebugX.LogError("one-signal -> call ws RegisterPushNotification error:" + e.Message);
                    }
                });
            }
            catch (Exception e)
            {
                DebugX.LogError("one-signal -> RegisterPushNotificationToServer error:" + e.Message);
            }
        }

        /// <summary>
        /// Any reply marks push as initialised. The reply's contents are not inspected.
        /// </summary>
        void OnRegisterPushNotificationComplete(Dictionary<string, object> val)
        {
            isInitPushNotification = true;
        }

        void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {
        }

        public bool IsTest;
        /// <summary>
        /// Set to true at the start of Init. Nothing in this class sets it back to false.
        /// </summary>
        public bool IsInit = false;
        /// <summary>
        /// Assigned in the Central view callback after GET_USER_INFO. ShowCardPuzzle and PingServer
        /// both check it for null, so nothing breaks if the view has not loaded yet.
        /// </summary>
        public BCCentralView CentralView;
        /// <summary>
        /// Created lazily by Init or AddServerResponseListener. OnServerResponse iterates it with
        /// no null check, so it must exist before the first server response. Init makes sure of
        /// this by creating it before handing OnServerResponse to BCGameService.
        /// </summary>
        List<ISServerResponse> _listServerResponsesListener;
        /// <summary>
        /// Becomes true on the first GET_USER_INFO, so SendChangeLanguage is sent once per app run.
        /// Logout does not reset it, so a second login in the same run skips the language change.
        /// </summary>
        bool _isFirstLogin;
        /// <summary>
        /// Holds the most recent ping coroutine. PingServer replaces it on each round, and
        /// disconnect and logout stop whichever round is current.
        /// </summary>
        Coroutine _pingCoroutine;

        /// <summary>
        /// Creates the listener list before BCGameService is given the callbacks, so a response
        /// arriving immediately has a list to iterate. Push setup comes after the service init,
        /// because its registration callback calls BCGameService.
        /// </summary>
        public void Init()
        {
            IsInit = true;
            if (_listServerResponsesListener == null)
                _listServerResponsesListener = new List<ISServerResponse>();
            global::BCFacebook.Api.Init();
            BCGameService.Api.Init(OnServerResponse, OnServerDisconnect, OnWebResponse, OnWebserviceError);
            BCGameService.Api.CheckFirstOpen();
            InitPushNotification();
            BCSound.Api.SetKey("banca68");
            BCViewHelper.LoadScenAddtive("BC2D");
        }

        /// <summary>
        /// Duplicates are ignored, so a component registered twice still receives each response
        /// once. If the list does not exist yet, it is created here.
        /// </summary>
        public void AddServerResponseListener(ISServerResponse component)
        {
            if (_listServerResponsesListener != null)
            {
                if (!_listServerResponsesListener.Contains(component))
                    _listServerResponsesListener.Add(component);
            }
            else
            {
                _listServerResponsesListener = new List<ISServerResponse>();
                _listServerResponsesListener.Add(component);
            }
        }

        /// <summary>
        /// Removing a component that was never added, or calling this before any list exists, does
        /// nothing.
        /// </summary>
        public void RemoveServerResponseListener(ISServerResponse component)
        {
            if (_listServerResponsesListener != null)
                _listServerResponsesListener.Remove(component);
        }

        /// <summary>
        /// Builds three ObscuredPrefs entries from the current AccountInfo: "login" holds the name,
        /// the password and the login type as an int, "lastLogin" holds only the name and password,
        /// and Facebook logins also get "facebook" with the token and its expiry as text.
        /// ObscuredPrefs.Save runs once, after all the writes.
        /// </summary>
        public void SaveLogin()
        {
            var dataLogin = new Dictionary<string, object>
            {
                {"login_name", BCModel.Api.AccountInfo.BaseUserName},
                {"login_pass", BCModel.Api.AccountInfo.BasePassword},
                {"login_type", (int) BCModel.Api.AccountInfo.UserLoginType},
            };

            // Only Facebook logins refresh the "facebook" entry. Other login types leave any
            // earlier entry in place.
            if (global::BCModel.Api.AccountInfo.UserLoginType == global::EnumUserType.Facebook)
            {
                var data = new Dictionary<string, object>
                {
                    {"fbToken", BCModel.Api.AccountInfo.FBAccessToken},
                    {"fbTokenExpiration", BCModel.Api.AccountInfo.FBTokenExpiredTime.ToString()},
                };
                ObscuredPrefs.SetString("facebook", Utils.DictionaryToJson(data));
            }

            var dataLastLogin = new Dictionary<string, object>
            {
                {"login_name", BCModel.Api.AccountInfo.BaseUserName},
                {"login_pass", BCModel.Api.AccountInfo.BasePassword},
            };
            // ClearLogin deletes "login" but not "lastLogin", so the last name and password stay
            // stored after a logout.
            ObscuredPrefs.SetString("lastLogin", Utils.DictionaryToJson(dataLastLogin));

            ObscuredPrefs.SetString("login", Utils.DictionaryToJson(dataLogin));
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Removes the "login" and "wp_autologin" keys and blanks the name and password in
        /// AccountInfo. Unlike SaveLogin, it does not call ObscuredPrefs.Save.
        /// </summary>
        public void ClearLogin()
        {
            ObscuredPrefs.DeleteKey("login");
            ObscuredPrefs.DeleteKey("wp_autologin");
            BCModel.Api.AccountInfo.BaseUserName = string.Empty;
            BCModel.Api.AccountInfo.BasePassword = string.Empty;
        }

        /// <summary>
        /// Called by BCGameService for every server command. onCallComplete is only passed on to
        /// the listeners; the switch below never invokes it.
        /// </summary>
        void OnServerResponse(string cmd, Dictionary<string, object> data, Action<Dictionary<string, object>> onCallComplete)
        {
            // Every registered listener gets each response first.
            foreach (var listener in _listServerResponsesListener) listener.OnServerResponse(cmd, data, onCallComplete);
            // Any nonzero "ec" goes to OnServerError and returns before the switch, so the cases
            // below run only for responses with ec == 0, but CARD_PUZZLE_SHOW, which shows its own.
            int ec = Utils.Get<int>(data, "ec");
            if (ec != 0 && cmd != "CARD_PUZZLE_SHOW")
            {
                OnServerError(cmd, data);
                return;
            }

            switch (cmd)
            {
                // Only starts the player-creation request; the payload is not read.
                case "CREATE_CHARACTER":
                    BCGameService.Api.CreatePlayer();
                    break;
                case "GET_USER_INFO":
                    // The player is parsed first. The Central view loads asynchronously, and its
                    // callback stores CentralView and sets the puzzle, wheel and lixi buttons from
                    // BCConfig flags.
                    BCModel.Api.Player.Parse(data);

                    BCViewHelper.Api.Main.Show("Central", (go) =>
                    {
                        CentralView = go.GetComponent<BCCentralView>();
                        CentralView.ShowCardPuzzleButton(BCConfig.Api.isShowPuzzleCardButton);
                        CentralView.ShowTreasureWheelButton(BCConfig.Api.isShowTreasureWheelButton);
                        CentralView.ShowLixiButton(BCConfig.Api.isShowLixiButton);
                    });

                    // PingServer uses this value as a number of seconds in WaitForSeconds. Zero or
                    // less starts no ping. A value of 30, for example, pings every 30 seconds for
                    // as long as CentralView is set.
                    BCConfig.Api.NextRemainingTime = Utils.Get<long>(data, "next_remaining_time");
                    if (BCConfig.Api.NextRemainingTime > 0)
                    {
                        _pingCoroutine = StartCoroutine(PingServer());
                    }

                    // This is where login data reaches ObscuredPrefs: only after the server has
                    // returned user info for the session.
                    SaveLogin();
                    if (!_isFirstLogin)
                    {
                        _isFirstLogin = true;
                        BCGameService.Api.SendChangeLanguage();

                    }

                    BCGameService.Api.LoginWebGame();

                    // The secret keys come from the playerBase object inside the same user-info
                    // response.
                    var dataKeys = Utils.Get<Dictionary<string, object>>(data, "playerBase");
                    BCGameService.Api.ChangeSecretKeys(dataKeys);

                    // Server time sync, chat start and the broadcast-ready call come last. The
                    // broadcast reply is only logged.
                    GetTimeServer();
                    BCChatClient.Api.Init();

                    BCGameService.Api.SendBroadcastReady((dataResponse) =>
                    {
                        DebugX.Log("Ready Broadcast: " + Utils.DeepTrace(dataResponse));
                    });
                    break;
                // The PK id is stored even when the cache has no config for it. In that case
                // CurrentPKData keeps its previous value, and the PK button is shown either way.
                case "PK_EVENT_START":
                    BCPKController.Api.PKID = Utils.Get<int>(data, "id");
                    if (BCCache.Api.DataConfig.PKData.ContainsKey(BCPKController.Api.PKID))
                    {
                        BCPKController.Api.CurrentPKData = BCCache.Api.DataConfig.PKData[BCPKController.Api.PKID];
                    }
                    BCPKController.Api.ShowPKButton();
                    break;
                // These waiting-room and match-start commands are forwarded in any game state,
                // unlike the default branch, which forwards only while the state is PK.
                case "PK_JOIN_WAITING_ROOM":
                case "PK_USER_JOIN_WAITING":
                case "PK_USER_LEFT_WAITING":
                case "PK_START_MATCH":
                    BCPKController.Api.OnServerResponse(cmd, data);
                    break;
                case "UPDATE_NEW_MAIL":
                    // The foreach casts each element of "mails" to Dictionary<string, object>, so
                    // every element must be an object of that shape.
                    List<object> dMails = Utils.Get<List<object>>(data, "mails");
                    if (dMails != null)
                    {
                        var mails = new List<MailItemData>();
                        foreach (Dictionary<string, object> mailData in dMails)
                        {
                            mails.Add(new MailItemData(mailData));
                        }

                        if (OnUpdateNewMail != null)
                            OnUpdateNewMail(mails);
                    }

                    break;

                case "UPDATE_INVENTORY":
                    BCModel.Api.Player.Inventory.UpdateInventory(data);
                    if (OnUpdateInventory != null)
                        OnUpdateInventory();
                    break;

                case "UPDATE_USER_RESOURCE":
                    // Only keys present in the payload are applied. A partial update such as gem
                    // 50 sets Gem to 50 and leaves Gold, Level and the rest unchanged. Key case
                    // differs: "Gold", "Level" and "Exp" are capitalised, while the others are
                    // lower case.
                    if (data.ContainsKey("Gold"))
                    {
                        // Gold is read as a long; every other resource here is read as an int.
                        BCModel.Api.Player.InfoBase.Gold = Utils.Get<long>(data, "Gold");
                    }
                    if (data.ContainsKey("gem"))
                    {
                        BCModel.Api.Player.InfoBase.Gem = Utils.Get<int>(data, "gem");
                    }
                    if (data.ContainsKey("medal"))
                    {
                        BCModel.Api.Player.InfoBase.Medal = Utils.Get<int>(data, "medal");
                    }
                    if (data.ContainsKey("ticket"))
                    {
                        BCModel.Api.Player.InfoBase.Ticket = Utils.Get<int>(data, "ticket");
                    }
                    if (data.ContainsKey("charm"))
                    {
                        BCModel.Api.Player.InfoBase.Charm = Utils.Get<int>(data, "charm");
                    }
                    if (data.ContainsKey("Level"))
                    {
                        BCModel.Api.Player.InfoBase.Level = Utils.Get<int>(data, "Level");
                    }
                    if (data.ContainsKey("Exp"))
                    {
                        // The "Exp" key fills LevelExp, and "level_total_exp" fills LevelTotalExp
                        // below.
                        BCModel.Api.Player.InfoBase.LevelExp = Utils.Get<int>(data, "Exp");
                    }
                    if (data.ContainsKey("level_total_exp"))
                    {
                        BCModel.Api.Player.InfoBase.LevelTotalExp = Utils.Get<int>(data, "level_total_exp");
                    }
                    
                    if (data.ContainsKey("vip_exp"))
                    {
                        BCModel.Api.Player.InfoBase.VIPExp = Utils.Get<int>(data, "vip_exp");
                    }

                    if (data.ContainsKey("vip_level"))
                    {
                        BCModel.Api.Player.InfoBase.VIPLevel = Utils.Get<int>(data, "vip_level");
                    }

                    if (data.ContainsKey("vip_level_total_exp"))
                    {
                        BCModel.Api.Player.InfoBase.VipLevelTotalExp = Utils.Get<int>(data, "vip_level_total_exp");
                    }

                    // Generic subscribers are notified first, after the model is already updated.
                    // The demo and battle handlers then get the raw payload, each gated on its own
                    // game-state check.
                    if (OnUpdateUserResources != null)
                        OnUpdateUserResources();

                    if (OnUpdateDemoResources != null && BCConfig.Api.DemoGameState())
                    {
                        OnUpdateDemoResources(data);
                    }
                    if (OnUpdateBattleResources != null && BCConfig.Api.AllBattleGameState())
                    {
                        OnUpdateBattleResources(data);
                    }
                    break;

                case "GET_ALL_NOTIFY_DATA":
                    BCNotifyController.Api.Update(data);
                    if (OnUpdateNotifyData != null)
                        OnUpdateNotifyData(data);
                    break;
                case "CHALLENGE_NOTIFY_START":
                    // is_register arrives as an int and becomes a bool through Utils.ToBool. The
                    // popup always gets type 0 here, while TOURNAMENT_NOTIFY_START passes its own
                    // type and always true for registration.
                    int challengeId = Utils.Get<int>(data, "id");
                    bool isRegister = Utils.ToBool(Utils.Get<int>(data, "is_register"));
                    BCViewHelper.Api.PopupNotify.Show("ChallengeNotifyView", (go) =>
                    {
                        var notifyView = go.GetComponent<BCChallengeNotifyView>();
                        notifyView.SetData(challengeId, 0, isRegister);
                    });
                    // Raised right after Show is requested, so it may run before the popup
                    // callback has set the view's data.
                    if (OnNotifyEnterChallengeBattle != null)
                        OnNotifyEnterChallengeBattle.Invoke(challengeId);
                    break;
                case "TOURNAMENT_NOTIFY_START":
                    int eventId = Utils.Get<int>(data, "id");
                    int eType = 0;
                    // "type" is optional. Without it, the event is shown with type 0, the same
                    // value the challenge notification uses.
                    if (data.ContainsKey("type")) 
                    {
                        eType = Utils.Get<int>(data, "type");
                    }
                    BCViewHelper.Api.PopupNotify.Show("ChallengeNotifyView", (go) =>
                    {
                        var notifyView = go.GetComponent<BCChallengeNotifyView>();
                        notifyView.SetData(eventId, eType, true);
                    });
                    break;
                case "BROADCAST_MSG":

                    // The ec part of this test is always true here, because nonzero codes returned
                    // before the switch. Only the BCConfig flag in the same condition decides
                    // whether anything is shown.
                    if (ec == 0 && !BCConfig.Api.IsReview)
                    {
                        var param = Utils.Get<List<object>>(data, "param");
                        var loc = Utils.Get<string>(data, "desc");
                        // desc is a localization key whose placeholders are filled from param. The
                        // text is shown as a broadcast with priority 1, zero interval and an empty
                        // link.
                        string msg = LanguageManager.api.GetKey(loc, param);

                        var messageData = new Dictionary<string, object>
                        {
                            {"Interval", 0},
                            {"Priority", 1},
                            {"Msg", msg},
                            {"UrlLink", ""},
                        };

                        BCViewHelper.Api.ShowBroadcast(new BroadcastInfo().Parse(messageData));
                    }
                    break;
                case "GEM_NOTIFY":
                    // GEM_NOTIFY reads its key from "loc_id", not from "desc" as BROADCAST_MSG
                    // does, and shows it in a message box.
                    string locKey = Utils.Get<string>(data, "loc_id");
                    var param_GEM = Utils.Get<List<object>>(data, "param");
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(locKey, param_GEM));
                    break;
                case "UPDATE_ITEM_EXP_VALUE":
                    BCModel.Api.Player.InfoBase.UpdateExpValueEquiment(data);
                    break;
                case "FORCE_APP":
                    // The type int is cast straight to EnumBattleNotify. Values other than
                    // KickUser and KillApp fall through the inner switch and do nothing.
                    var typeBattle = (EnumBattleNotify) Utils.Get<int>(data, "type");
                    var msgForceApp = Utils.Get<string>(data, "message");

                    switch (typeBattle)
                    {
                        case EnumBattleNotify.KickUser:
                            // Waits for the message box to be confirmed. If a battle is running,
                            // the battle is quit first and Logout runs in its completion callback;
                            // otherwise Logout runs at once.
                            BCViewHelper.Api.ShowMessageBox(msgForceApp, () =>
                            {
                                if (BCConfig.Api.AllBattleGameState())
                                {
                                    BCConfig.Api.GameBattleData.QuitBattle(() =>
                                    {
                                        Logout();
                                    });
                                }
                                else
                                {
                                    Logout();
                                }
                                
                            }, null);
                            break;
                        case EnumBattleNotify.KillApp:
                            BCViewHelper.Api.ShowMessageBox(msgForceApp, () =>
                            {
                                // Quits once the box is confirmed. Application.Quit has no effect
                                // inside the Unity editor.
                                Application.Quit();
                            }, null);
                            break;
                    }

                    break;
                case "CARD_PUZZLE_SHOW":
                    // ec is read again here because this command skips the early error return.
                    // Zero opens the puzzle view, 191 shows the out-of-date message, and any other
                    // code shows the generic failure message.
                    int CardPuzzleError = Utils.Get<int>(data, "ec");
                    if (CardPuzzleError == 0)
                    {
                        var shopID = Utils.Get<int>(data, "shop_id");

                        BCViewHelper.Api.Popup.Show("CardPuzzleView", (go) =>
                        {
                            var cpView = go.GetComponent<CardPuzzleView>();
                            // CardPuzzleDictData is indexed directly by shop_id, so that id must
                            // exist in the cached config.
                            cpView.SetData(data, BCCache.Api.DataConfig.CardPuzzleDictData[shopID]);
                        });
                    }
                    else if (CardPuzzleError == 191)
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_OUTOFDATE"));
                    }
                    else
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CARD_PUZZLE_FAILED_SHOW"));
                    }

                    break;
                default:
                    // A PK match is played on this connection: its other pushes go to the PK controller.
                    if (BCConfig.Api.GameState == GAME_STATE.PK)
                        BCPKController.Api.OnServerResponse(cmd, data);
                    break;
            }
        }

        /// <summary>
        /// "es" is used as a localization key. Loading is hidden first so the spinner of the failed
        /// request does not stay over the message box.
        /// </summary>
        private void OnServerError(string cmd, Dictionary<string, object> data)
        {
            string errorReason = Utils.Get<string>(data, "es");
            BCViewHelper.Api.HideLoading();
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(errorReason));
        }

        /// <summary>
        /// Only LOGIN acts. For a Facebook account, the web login is followed by a Facebook login
        /// with an empty string while loading shows; REGISTER and any other command are only
        /// logged.
        /// </summary>
        private void OnWebResponse(string cmd, Dictionary<string, object> data)
        {
            DebugX.Log("OnWebResponse:" + cmd);
            switch (cmd)
            {
                case "LOGIN":
                    if (BCModel.Api.AccountInfo.UserLoginType == EnumUserType.Facebook)
                    {
                        BCViewHelper.Api.ShowLoading();
                        BCGameService.Api.LoginFacebook("");
                    }
                    break;
                case "REGISTER":
                    break;
            }
        }

        /// <summary>
        /// Loading is hidden first. A LOGIN failure also runs ClearLogin before the message is
        /// shown, and other commands only show the message.
        /// </summary>
        void OnWebserviceError(string cmd, Dictionary<string, object> data)
        {
            BCViewHelper.Api.HideLoading();
            string message = Utils.Get<string>(data, "message");
            // The message is localized here and shown as it is.
            message = LanguageManager.api.GetKey(message);
            switch (cmd)
            {
                case "LOGIN":
                    ClearLogin();
                    BCViewHelper.Api.ShowMessageBox(message);
                    break;
                default:
                    BCViewHelper.Api.ShowMessageBox(message);
                    break;
            }
        }

        /// <summary>
        /// An empty reason becomes ClientDisconnectionReason.UNKNOWN, and the upper-cased reason
        /// builds the message key; a reason of "kick", for example, gives ID_GUI_CONNECTION_KICK.
        /// The ping loop stops first, and closing the box runs Reset, which logs out.
        /// </summary>
        internal void OnServerDisconnect(string type, string reason)
        {
            if (string.IsNullOrEmpty(reason))
            {
                reason = ClientDisconnectionReason.UNKNOWN;
            }

            if (_pingCoroutine != null)
                StopCoroutine(_pingCoroutine);

            BCViewHelper.Api.HideLoading();
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CONNECTION_" + reason.ToUpper()), Reset);
            DebugX.LogError("OnServerDisconnect");
        }

        void Reset()
        {
            Logout();
        }
        
        /// <summary>
        /// Tears the session down in a fixed order: stored login, views, model, feature client
        /// logout then disconnect, chat, ping loop and tournament. The Login view is shown last,
        /// after everything else is reset. _isFirstLogin and the push flag are left as they were.
        /// </summary>
        public void Logout()
        {
            ClearLogin();
            BCViewHelper.Api.Reset();
            BCModel.Api.Logout();
            BCFeatureClient.Api.LogOut();
            BCFeatureClient.Api.Disconnect();
            BCChatClient.Api.Disconnect();
            if (_pingCoroutine != null)
                StopCoroutine(_pingCoroutine);

            // Leave is called only when the tournament controller reports it was initialised.
            if (BCTournamentController.Api.IsInit())
            {
                BCTournamentController.Api.Leave();
            }

            BCViewHelper.Api.Main.Show("Login");
        }

        /// <summary>
        /// Estimates server time by assuming the reply took half of the round trip. If the request
        /// left at 10.0 s and the reply came at 10.4 s, the offset is 0.4 / 2 * 1000 = 200, added
        /// to time_server; the factor 1000 means time_server is treated as milliseconds.
        /// StartTimeClient keeps the local clock reading at which TimeServer was valid.
        /// </summary>
        public void GetTimeServer()
        {
            var timeClient = Time.realtimeSinceStartup;
            BCGameService.Api.GetTimeServer((dataResponse) =>
            {
                var now = Time.realtimeSinceStartup;
                var timeServer = Utils.Get<long>(dataResponse, "time_server");
                var timeOffset = (long) ((now - timeClient) / 2 * 1000);
                BCModel.Api.StartTimeClient = now;
                BCModel.Api.TimeServer = timeServer + timeOffset;
            });
        }

        #region Mail

        /// <summary>
        /// Shows the mail view.
        /// 
        /// </summary>
        public void ShowMailView(Vector3 playerInfoPos)
        {
            // An empty or missing mail list shows the empty-mailbox message and stops. Otherwise
            // the MailView popup gets the parsed mails and playerInfoPos.
            BCViewHelper.Api.ShowLoading();
            BCGameService.Api.MailGetAll((response) =>
            {
                var itemList = Utils.Get<List<object>>(response, "mails");
                if (itemList == null || itemList.Count == 0)
                {
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_EMPTY_MAILBOX"));
                    BCViewHelper.Api.HideLoading();
                    return;
                }
                BCViewHelper.Api.Popup.Show("MailView", (go) =>
                {
                    var view = go.GetComponent<BCMailView>();
                    if (view != null)
                    {
                        var mailItemsData = new List<MailItemData>();
                        if (itemList != null)
                        {
                            foreach (Dictionary<string, object> itemData in itemList)
                            {
                                var item = new MailItemData(itemData);
                                mailItemsData.Add(item);
                            }
                        }
                        view.SetData(mailItemsData, playerInfoPos);
                        // The list is cleared right after SetData, so the view has to copy what it
                        // needs during SetData rather than keep this reference.
                        mailItemsData.Clear();
                        BCViewHelper.Api.HideLoading();
                    }
                });
            });
        }

        #endregion

        #region Leaderboard

        /// <summary>
        /// Loading is shown and hidden inside GetLeaderBoardData; this only opens LeaderboardView
        /// with the result, and Level is the default type.
        /// </summary>
        public void ShowLeaderBoard(EnumLeaderboardType type = EnumLeaderboardType.Level)
        {
            GetLeaderBoardData(type, (LeaderboardGroupData data) =>
            {
                BCViewHelper.Api.Popup.Show("LeaderboardView", (go) =>
                {
                    var _view = go.GetComponent<BCLeaderboardView>();
                    if (_view != null)
                    {
                        _view.Init(data);
                    }
                });
            });
        }

        #endregion

        #region CARD PUZZLE

        public void ShowCardPuzzle(bool isActive)
        {
            if (CentralView != null)
            {
                CentralView.ShowCardPuzzleButton(isActive);
            }
        }

        #endregion

        #region Leaderboard

        /// <summary>
        /// Returns without any request when no callback is given. The response is wrapped, marked
        /// as updated and tagged with the requested type. HideLoading runs after the callback, so a
        /// callback that opens a view does so while loading still shows.
        /// </summary>
        public void GetLeaderBoardData(EnumLeaderboardType type, Action<LeaderboardGroupData> onCompleteAction)
        {
            if (onCompleteAction == null)
            {
                return;
            }

            BCViewHelper.Api.ShowLoading();

            BCGameService.Api.GetLeaderboard((int) type, (Dictionary<string, object> response) =>
            {
                LeaderboardGroupData data = new LeaderboardGroupData(response);
                data.IsUpdatedData = true;
                data.Type = type;

                onCompleteAction.Invoke(data);

                BCViewHelper.Api.HideLoading();
            });
        }

        #endregion

        #region Shop

        /// <summary>
        /// A null item does nothing and reports nothing. A hidden item shows the not-enough-item
        /// message with its localized name and also stops without a callback. Otherwise a confirm
        /// box asks to buy: cancel reports false, and confirm opens BuyItemView, whose OK buys the
        /// chosen quantity and reports true once the purchase response arrives.
        /// </summary>
        public void ShowShopQuickBuy(ShopItemData item, System.Action<bool> onCompleteAction = null)
        {
            if (item == null)
            {
                return;
            }

            if (item.IsHidden)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_MESSAGE_NOT_ENOUGH_ITEM",
                    new[]
                    {
                        LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + item.LocId)
                    }), null);
                return;
            }

            string msg = LanguageManager.api.GetKey("ID_MESSAGE_BUY_ITEM_NOT_ENOUGH_" + item.LocId);
            BCViewHelper.Api.ShowConfirmBox(msg, () =>
            {
                if (item != null)
                {
                    BCViewHelper.Api.PopupNotify.Show("BuyItemView", (go) =>
                    {
                        var view = go.GetComponent<BCBuyItemView>();
                        if (view != null)
                        {
                            view.SetData(item, LanguageManager.api.GetKey("ID_GUI_BUY_ITEM_UPPER"));
                            // The callback reports true on any reply from BuyShopItem; the
                            // response content is not checked here.
                            view.OnClickOKAction = (quantity) =>
                            {
                                BCGameService.Api.BuyShopItem(item.Id, quantity, (response) =>
                                {
                                    if (onCompleteAction != null)
                                    {
                                        onCompleteAction(true);
                                    }
                                });
                            };
                        }
                    });
                }
            }, delegate { if (onCompleteAction != null)
            {
                onCompleteAction(false);
            } });
        }

        /// <summary>
        /// Looks the entry up by ShopId. If nothing matches, Find returns null and the call below
        /// ends without a callback.
        /// </summary>
        public void ShowShopQuickBuy(int shopId, string locId, System.Action<bool> onCompleteAction = null)
        {
            ShopItemData item =
                BCCache.Api.DataConfig.Shop.Find(x => x.ShopId == shopId);

            ShowShopQuickBuy(item, onCompleteAction);
        }

        #endregion

        #region Offline

        /// <summary>
        /// Each pass waits NextRemainingTime seconds, pings only while CentralView is set, and then
        /// starts a fresh coroutine of itself, storing it in _pingCoroutine. StopCoroutine on that
        /// field therefore stops the current round. The wait is read on each pass, so a changed
        /// value takes effect on the next round.
        /// </summary>
        public IEnumerator PingServer()
        {
            yield return new WaitForSeconds(BCConfig.Api.NextRemainingTime);
            if (CentralView != null)
                BCGameService.Api.PingServer();
            _pingCoroutine = StartCoroutine(PingServer());
        }

        #endregion

        #region EGT_INTERGRATION

        /// <summary>
        /// An empty EGTUrl opens the in-app GemView with the unit as an int and the close callback.
        /// Otherwise the external store opens, and onCloseAction is not passed on.
        /// </summary>
        public void ShowGemView(EnumChargeUnit unit = EnumChargeUnit.Diamond, Action onCloseAction = null)
        {
            if (string.IsNullOrEmpty(BCConfig.Api.EGTUrl))
            {
                BCViewHelper.Api.PopupNotify.Show("GemView", (go) =>
                {
                    var view = go.GetComponent<gemiapview>();
                    if (view != null)
                    {
                        view.Init((int)unit, onCloseAction);
                    }
                });
            }
            else
            {
                ShowEGTView(unit);
            }
        }

        /// <summary>
        /// Maps None to EGT, Gold to GOLD and Diamond to GEM, and any other unit keeps the EGT
        /// default. The URL is built from the params for that type and handed to the native store.
        /// </summary>
        public void ShowEGTView(EnumChargeUnit unit = EnumChargeUnit.Diamond)
        {
            EGTOpenType type = EGTOpenType.EGT;
            switch(unit)
            {
                case EnumChargeUnit.None:
                    type = EGTOpenType.EGT;
                    break;
                case EnumChargeUnit.Gold:
                    type = EGTOpenType.GOLD;
                    break;
                case EnumChargeUnit.Diamond:
                    type = EGTOpenType.GEM;
                    break;
            }

            var url = BCConfig.GetEGTUrl(BCConfig.Api.GetEGTParams(type));
            UnityNativeCommunicationSharpe.Api.ShowStore(url);
        }

        #endregion EGT_INTERGRATION
        /// <summary>
        /// Forwards straight to BCGameService; the callback receives the raw response, as in
        /// SendAchievementTitle below.
        /// </summary>
        public void SendGiftCode(string code, System.Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.SendGiftCode(code, onCompleteAction);
        }

        public void SendAchievementTitle(int titleID, System.Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.SendAchievementTitle(titleID, onCompleteAction);
        }

        /// <summary>
        /// Builds the event list from the server's listEvent, matching each entry to a cached
        /// config under "event_{type}_{event_id}"; type 34 with event_id 2, for example, gives
        /// "event_34_2". Entries without a config, or whose config has no "items" object, are
        /// skipped.
        /// </summary>
        public void ShowEvents(EnumEventType showEventType = EnumEventType.NONE)
        {
            BCViewHelper.Api.ShowLoading();
            BCGameService.Api.GetListEvent((Dictionary<string, object> response) =>
            {
                var listEvent = Utils.Get<List<object>>(response, "listEvent");
                var evts = new List<EventData>();

                foreach (Dictionary<string, object> item in listEvent)
                {

                    var type = Utils.Get<int>(item, "type");
                    var eventId = Utils.Get<int>(item, "event_id");
                    var key = $"event_{type}_{eventId}";
                    //Check key exist
                    if (BCCache.Api.DataConfig.RawDataConfig.ContainsKey(key))
                    {
                        var eConfig = Utils.JsonToDictionary(BCCache.Api.DataConfig.RawDataConfig[key]);
                        var eBase = Utils.Get<Dictionary<string, object>>(eConfig, "items");
                        if (eBase != null)
                        {
                            var evt = new EventData(eBase);
                            // is_hide and isHaveGiftReceive come from the server entry, not from
                            // the cached config.
                            evt.IsHide = Utils.ToBool(Utils.Get<int>(item, "is_hide"));
                            evt.IsHaveGiftReceive = Utils.ToBool(Utils.Get<int>(item, "isHaveGiftReceive"));
                            evts.Add(evt);   
                        }
                    }
                }
                // When the tutorial flag is on, the cached event_0_1 config is appended last. That
                // key is read without a ContainsKey check, so it must be present in RawDataConfig.
                if(BCConfig.Api.IsShowEventTutorial)
                {
                    var key = $"event_0_1";
                    var eConfig = Utils.JsonToDictionary(BCCache.Api.DataConfig.RawDataConfig[key]);
                    var eBase = Utils.Get<Dictionary<string, object>>(eConfig, "items");
                    if (eBase != null)
                    {
                        var evt = new EventData(eBase);
                        evts.Add(evt);   
                    }
                }
                // Details are requested for the first event in the list, but EventView gets the
                // whole list and showEventType rather than that response. Loading is hidden only
                // once the detail reply arrives.
                if (evts.Count > 0)
                {
                    var show = evts[0];
                    BCGameService.Api.GetEventDetail(show.EventType, (dictResponse) =>
                     {
                         BCViewHelper.Api.Popup.Show("EventView", (go) =>
                         {

                             var _view = go.GetComponent<BCEventView>();

                             if (_view != null)
                             {
                                 _view.SetData(evts, showEventType);
                             }

                         });
                         BCViewHelper.Api.HideLoading();
                     });

                    // The event with EventType 34 is the one this code opens as the daily wheel.
                    // If it has a gift to receive, DailyWheelView opens alongside EventView with
                    // wheel 1 active.
                    var dailyWheelEvent = evts.Find(x => x.EventType == 34);
                    if (dailyWheelEvent != null && dailyWheelEvent.IsHaveGiftReceive)
                    {
                        BCViewHelper.Api.PopupNotify.Show("DailyWheelView", (go) =>
                        {
                            var wheelView = go.GetComponent<DailyWheelView>();
                            wheelView.SetData(dailyWheelEvent.RawData);
                            wheelView.ActiveWheel(1);
                        });
                    }
                }
                else
                {
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("event.is.not.happening"));
                    BCViewHelper.Api.HideLoading();
                }
            });
        }

        /// <summary>
        /// A nonzero requiredMoney is shown directly. Zero asks the server and multiplies
        /// require_for_next_level by exchange_rate, truncating to int: 150 at 1000.5 gives 150075.
        /// </summary>
        public void ShowVipInfo(int requiredMoney = 0)
        {
            BCViewHelper.Api.ShowLoading();
            if (requiredMoney != 0)
            {
                BCViewHelper.Api.PopupNotify.Show("VipInfoView", (go) =>
                {
                    var _view = go.GetComponent<BCVipInfoView>();

                    if (_view != null)
                    {
                        _view.Open(requiredMoney);
                        BCViewHelper.Api.HideLoading();
                    }
                });
            }
            else
            {
                BCGameService.Api.GetVipInfo((response) =>
                {
                    var requireForNextLevel = Utils.Get<int>(response, "require_for_next_level");
                    var exchangeRate = Utils.Get<float>(response, "exchange_rate");
                    var vndNeedToUpVIPLevel = (int) (requireForNextLevel * exchangeRate);

                    BCViewHelper.Api.PopupNotify.Show("VipInfoView", (go) =>
                    {
                        var _view = go.GetComponent<BCVipInfoView>();

                        if (_view != null)
                        {
                            _view.Open(vndNeedToUpVIPLevel);
                            BCViewHelper.Api.HideLoading();
                        }
                    });
                });
            }
        }

        #region Friend

        /// <summary>
        /// The response is parsed into FriendData, and one FriendCellData per "items" entry is
        /// appended to ListFriend. HideLoading runs in the view callback even when the view
        /// component is missing.
        /// </summary>
        public void ShowFriend()
        {
            BCViewHelper.Api.ShowLoading();
            BCGameService.Api.FriendGetList((response) =>
            {
                var data = new FriendData(response);
                data.IsUpdatedFriendList = true;
                var friendList = Utils.Get<List<object>>(response, "items");
                if (friendList != null)
                {
                    foreach (Dictionary<string, object> item in friendList)
                    {
                        data.ListFriend.Add(new FriendCellData(item));
                    }
                }

                BCViewHelper.Api.Popup.Show("FriendView", (go) =>
                {
                    var view = go.GetComponent<BCFriendView>();
                    if (view != null)
                    {
                        view.SetData(data);
                    }
                    BCViewHelper.Api.HideLoading();
                });
            });
        }

        /// <summary>
        /// Each action calls its own service request and, when the response arrives, runs
        /// onCompleteAction and then hides loading. The two gift actions also show white fly text
        /// built from the response.
        /// </summary>
        public void FriendDoAction(int playerId, string nick, EnumFriendAction action, Action onCompleteAction)
        {
            BCViewHelper.Api.ShowLoading();
            switch (action)
            {
                case EnumFriendAction.AcceptRequest:
                    BCGameService.Api.FriendAcceptRequest(playerId, (response) =>
                    {
                        if (onCompleteAction != null)
                        {
                            onCompleteAction();
                        }
                        BCViewHelper.Api.HideLoading();
                    });
                    break;
                case EnumFriendAction.SendRequest:
                    BCGameService.Api.FriendSendRequest(playerId, (response) =>
                    {
                        if (onCompleteAction != null)
                        {
                            onCompleteAction();
                        }
                        BCViewHelper.Api.HideLoading();
                    });
                    break;
                case EnumFriendAction.DenyRequest:
                    BCGameService.Api.FriendDenyRequest(playerId, (response) =>
                    {
                        if (onCompleteAction != null)
                        {
                            onCompleteAction();
                        }
                        BCViewHelper.Api.HideLoading();
                    });
                    break;
                case EnumFriendAction.ReceiveGift:
                    BCGameService.Api.FriendReceiveGift(playerId, (response) =>
                    {
                        if (onCompleteAction != null)
                        {
                            onCompleteAction();
                        }

                        // quantity and name come from the response, and nick is the caller's value
                        // filling the third placeholder.
                        string count = Utils.Get<int>(response, "quantity").ToString();
                        string itemName = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + Utils.Get<string>(response, "name"));
                        string msg = LanguageManager.api.GetKey("ID_GUI_FRIEND_RECIEVE_GIFT_MESSAGE",new string[]{count, itemName, nick});
                        BCViewHelper.Api.ShowFlyText(msg, Color.white);
                        BCViewHelper.Api.HideLoading();
                    });
                    break;
                case EnumFriendAction.SendGift:
                    BCGameService.Api.FriendSendGift(playerId, (response) =>
                    {
                        if (onCompleteAction != null)
                        {
                            onCompleteAction();
                        }

                        string count = Utils.Get<int>(response, "quantity").ToString();
                        string itemName = LanguageManager.api.GetKey("ID_GUI_ITEM_NAME_" + Utils.Get<string>(response, "name"));
                        string msg = LanguageManager.api.GetKey("ID_GUI_FRIEND_SEND_GIFT_MESSAGE", new string[] { count, itemName, nick });
                        BCViewHelper.Api.ShowFlyText(msg, Color.white);
                        BCViewHelper.Api.HideLoading();
                    });
                    break;
                case EnumFriendAction.UnFriend:
                    BCGameService.Api.FriendRemove(playerId, (response) =>
                    {
                        if (onCompleteAction != null)
                        {
                            onCompleteAction();
                        }
                        BCViewHelper.Api.HideLoading();
                    });
                    break;
            }
        }

        #endregion Friend

        #region IAP

        public void iapInit(List<string> packetGemIds, List<string> packetGoldIds)
        {
        }

        /// <summary>
        /// Hands the product id to IapManager and passes its success flag and receipt id to the
        /// callback, if one was given.
        /// </summary>
        public void iapGetToken(string packetId, bool isGem = false, System.Action<bool, string> onCompleteAction = null)
        {
            System.Action<bool, string> onCompleteActionTemp = onCompleteAction;
            IapManager.Api.BuyProductID(packetId, (isSuccess, receiptId) =>
            {
                if (onCompleteActionTemp != null)
                    onCompleteActionTemp(isSuccess, receiptId);
            });
        }

        #endregion

        #region CARD_PUZZLE

        /// <summary>
        /// Thin wrappers that send the card puzzle requests through BCGameService and hand the raw
        /// response to the callback.
        /// </summary>
        public void CardPuzzleShow(System.Action<Dictionary<string, object>> onCompleteAction, int shopID)
        {
            BCGameService.Api.SendCardPuzzleShow(onCompleteAction, shopID);
        }

        public void CardPuzzleUse(System.Action<Dictionary<string, object>> onCompleteAction, int ShopID,int ItemID)
        {
            BCGameService.Api.SendCardPuzzleUse(onCompleteAction, ShopID, ItemID);
        }

        #endregion CARD_PUZZLE
        #region DAILY_WHEEL OFFER

        /// <summary>
        /// Thin wrappers for the daily wheel requests; the callback gets the raw service response.
        /// </summary>
        public void GetEventDailyWheel(System.Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.GetEventDailyWheel(onCompleteAction);
        }

        public void SendEventDailyWheelSpin(System.Action<Dictionary<string, object>> onCompleteAction)
        {
            BCGameService.Api.SendEventDailyWheelSpin(onCompleteAction);
        }

        #endregion DAILY_WHEEL OFFER
    }
}
