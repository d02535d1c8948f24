/*
 * Singleton that turns lobby actions into named requests, sending key-value pairs in argument
 * order. Account and popup calls go through SendServerRequest, while login and push registration
 * go through SendWebRequest. Init stores the callbacks that web login replies report to. Login
 * runs CheckFirstOpen, then Login, then OnLoginComplete, then LoginLobby; for a Facebook account
 * the last step waits until LoginFacebook finds an SDK session. Account state is read from and
 * written to BCModel.Api.AccountInfo, so LoginLobby and LoginWebGame depend on OnLoginComplete
 * having stored the token and current server.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;

namespace Studio.BC
{
    /// <summary>
    /// Lobby service: web login, the lobby socket and the requests of the lobby and its popups.
    /// After the socket login the server joins the user to its lobby room and pushes GET_USER_INFO
    /// (or CREATE_CHARACTER for a new account).
    /// </summary>
    public class BCGameService : BCBaseService
    {
        private static BCGameService _api;
        /// <summary>
        /// Created on the first read of Api and shared afterwards.
        /// </summary>
        public static BCGameService Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCGameService();
                }
                return _api;
            }
        }

        /// <summary>
        /// Told of each successful web LOGIN reply; it may stay null.
        /// </summary>
        private Action<string, Dictionary<string, object>> _onWebResponse;
        /// <summary>
        /// Told of web LOGIN failures after the Login screen is shown; it is optional in Init.
        /// </summary>
        private Action<string, Dictionary<string, object>> _onWebserviceError;

        public override void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            DebugX.Log("BCGameService.Init");
            // The socket client singleton becomes this service's connection and receives the
            // response and disconnect handlers.
            SFConnection = SmartfoxServerClient.Api;
            SFConnection.RegisterDispatchEvent(onServerResponse, onDisconnect);
            _onWebResponse = onWebResponse;
            _onWebserviceError = onWebserviceError;
        }

        /// <summary>
        /// Logs in with the saved login, or shows the Login screen when there is none.
        /// </summary>
        public void CheckFirstOpen()
        {
            DebugX.Log("BCGameService.CheckFirstOpen");
            var saved = ObscuredPrefs.GetString("login");
            if (string.IsNullOrEmpty(saved))
            {
                BCViewHelper.Api.Main.Show("Login");
                return;
            }

            // The saved JSON is expected to hold login_name, login_pass and login_type; for
            // example, login_type 1 makes a Facebook account, whose login then waits for
            // LoginFacebook.
            var data = saved.JsonToDictionary();
            var account = BCModel.Api.AccountInfo;
            account.BaseUserName = data.Get<string>("login_name");
            account.BasePassword = data.Get<string>("login_pass");
            account.UserLoginType = (EnumUserType)data.Get<int>("login_type");
            // Login runs with the values just copied into AccountInfo.
            Login();
        }

        #region Account

        /// <summary>
        /// Web LOGIN with the account's name and password; its reply gives the token and the server
        /// list, and the lobby socket of the first server follows (for Facebook accounts, once
        /// LoginFacebook has run).
        /// </summary>
        private void Login()
        {
            var account = BCModel.Api.AccountInfo;
            // The login type is sent as its int value, which is 1 for Facebook.
            SendWebRequest(OnLoginComplete, OnLoginError, "LOGIN", "username", account.BaseUserName, "password", account.BasePassword, "login_type", (int)account.UserLoginType);
        }

        private void OnLoginComplete(Dictionary<string, object> data)
        {
            var account = BCModel.Api.AccountInfo;
            // LoginLobby later sends this token, not the password, to the socket.
            account.LoginToken = data.Get<string>("token");
            account.UserId = data.Get<int>("uid");
            // ServerData.Parse reads CurrentServer.Id for the battle and chat endpoints, so the
            // server is made current before it is parsed.
            account.CurrentServer = new ServerData();
            // Only the first entry of servers is used; an empty list throws
            // ArgumentOutOfRangeException.
            account.CurrentServer.Parse((Dictionary<string, object>)data.Get<List<object>>("servers")[0]);

            // Listeners hear the LOGIN reply before the socket login starts.
            if (_onWebResponse != null) _onWebResponse("LOGIN", data);
            // Facebook accounts stop here until LoginFacebook calls LoginLobby.
            if (account.UserLoginType != EnumUserType.Facebook)
            {
                LoginLobby();
            }
        }

        /// <summary>
        /// The player signs in on the Login screen; BCGameController shows the message and clears the
        /// saved login.
        /// </summary>
        private void OnLoginError(Dictionary<string, object> data)
        {
            BCViewHelper.Api.Main.Show("Login");
            if (_onWebserviceError != null) _onWebserviceError("LOGIN", data);
        }

        /// <summary>
        /// Relies on OnLoginComplete having set CurrentServer and LoginToken; it also sends the
        /// configured language and version code.
        /// </summary>
        private void LoginLobby()
        {
            var account = BCModel.Api.AccountInfo;
            LoginSmartFox(account.CurrentServer.Ip, account.CurrentServer.Port, account.BaseUserName, account.LoginToken,
                account.CurrentServer.Id, account.CurrentServer.Zone, BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
        }

        /// <summary>
        /// Continues a Facebook account's login with the SDK's session; without one the player signs
        /// in again on the Login screen.
        /// </summary>
        public void LoginFacebook(string accessToken)
        {
            if (!FB.IsLoggedIn)
            {
                // The loading indicator is hidden before the Login screen replaces the pending
                // login.
                BCViewHelper.Api.HideLoading();
                BCViewHelper.Api.Main.Show("Login");
                return;
            }

            // A null or empty token keeps the FBAccessToken that was stored earlier.
            if (!string.IsNullOrEmpty(accessToken))
            {
                BCModel.Api.AccountInfo.FBAccessToken = accessToken;
            }
            LoginLobby();
        }

        /// <summary>
        /// Sends the player id, login token and current server id, with no completion callback.
        /// </summary>
        public void LoginWebGame()
        {
            SendWebRequest(null, "LOGIN_WEB_GAME", "uid", BCModel.Api.Player.InfoBase.PlayerId, "token", BCModel.Api.AccountInfo.LoginToken,
                "serverId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        /// <summary>
        /// Sent with no parameters and no completion callback.
        /// </summary>
        public void CreatePlayer()
        {
            SendServerRequest("CREATE_PLAYER");
        }

        /// <summary>
        /// Replaces all three keys at once; later requests send these in place of the ones taken
        /// from player info.
        /// </summary>
        public void ChangeSecretKeys(Dictionary<string, object> data)
        {
            // Clearing first means the Add calls never meet keys left from an earlier change.
            SecretKeys.Clear();
            SecretKeys.Add("key1", Utils.Get<string>(data, "key1"));
            SecretKeys.Add("key2", Utils.Get<string>(data, "key2"));
            SecretKeys.Add("key3", Utils.Get<string>(data, "key3"));
        }

        /// <summary>
        /// The server time arrives only through onComplete.
        /// </summary>
        public void GetTimeServer(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "GET_TIME_SERVER");
        }

        /// <summary>
        /// A bare PING with no parameters and no callback.
        /// </summary>
        public void PingServer()
        {
            SendServerRequest("PING");
        }

        /// <summary>
        /// Sends the language currently held in BCConfig, so that value must be changed there
        /// first.
        /// </summary>
        public void SendChangeLanguage()
        {
            SendServerRequest("CHANGE_LANGUAGE", "language", BCConfig.Api.M_Language);
        }

        public void SendBroadcastReady(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "BROADCAST_READY");
        }

        /// <summary>
        /// A web-service call: it can run before the socket is up.
        /// </summary>
        public void RegisterPushNotification(Action<Dictionary<string, object>> onComplete, int accountId, string playerId, string pushToken)
        {
            SendWebRequest(onComplete, "REGISTER_PUSH_NOTIFICATION", "accountId", accountId, "playerId", playerId, "pushToken", pushToken);
        }

        /// <summary>
        /// Paired with ExtendServerLeft, which sends its value under the same type key.
        /// </summary>
        public void ExtendServerJoined(int serverType)
        {
            SendServerRequest("EXTEND_SERVER_JOINED", "type", serverType);
        }

        public void ExtendServerLeft(int serverType)
        {
            SendServerRequest("EXTEND_SERVER_LEFT", "type", serverType);
        }

        #endregion

        #region Popups

        /// <summary>
        /// Requests the mail list with no parameters; the reply reaches onComplete.
        /// </summary>
        public void MailGetAll(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "MAIL_GET_ALL");
        }

        /// <summary>
        /// The type is sent as a plain int; nothing here checks it against EnumLeaderboardType.
        /// </summary>
        public void GetLeaderboard(int type, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "GET_LEADERBOARD", "type", type);
        }

        public void GetVipInfo(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "GET_VIP_INFO");
        }

        /// <summary>
        /// The user id is sent under UserID, the same key the friend requests use.
        /// </summary>
        public void GetOtherUserInfo(Action<Dictionary<string, object>> onComplete, int userId)
        {
            SendServerRequest(onComplete, "GET_OTHER_USER_INFO", "UserID", userId);
        }

        /// <summary>
        /// The quantity is passed through as given; nothing here checks that it is positive.
        /// </summary>
        public void BuyShopItem(int shopItemId, int quantity, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "BUY_SHOP_ITEM", "shop_id", shopItemId, "quantity", quantity);
        }

        /// <summary>
        /// The type is sent as its int under itemGroupType, the key that ItemData.Parse reads; for
        /// example, Consumable is sent as 1.
        /// </summary>
        public void InventoryUseItem(int itemId, int quantity, EnumItemType itemType, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "INVENTORY_USE_ITEM", "id", itemId, "quantity", quantity, "itemGroupType", (int)itemType);
        }

        /// <summary>
        /// The code is sent exactly as given, with no trimming.
        /// </summary>
        public void SendGiftCode(string code, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "GIFT_CODE", "code", code);
        }

        public void SendAchievementTitle(int titleId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "ACHIEVEMENT_TITLE", "id", titleId);
        }

        public void GetListEvent(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "GET_LIST_EVENT");
        }

        /// <summary>
        /// Takes the event type as an int under the same type key that ReceiveEventReward sends.
        /// </summary>
        public void GetEventDetail(int eventType, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "GET_EVENT_DETAIL", "type", eventType);
        }

        /// <summary>
        /// Sends both the event type and the detail id.
        /// </summary>
        public void ReceiveEventReward(int eventType, int eventDetailId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "RECEIVE_EVENT_REWARD", "type", eventType, "event_detail_id", eventDetailId);
        }

        /// <summary>
        /// Paired with SendEventDailyWheelSpin; neither request sends parameters.
        /// </summary>
        public void GetEventDailyWheel(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "GET_EVENT_DAILY_WHEEL");
        }

        public void SendEventDailyWheelSpin(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "EVENT_DAILY_WHEEL_SPIN");
        }

        /// <summary>
        /// BCGameController opens the puzzle view from the CARD_PUZZLE_SHOW reply itself.
        /// </summary>
        public void SendCardPuzzleShow(Action<Dictionary<string, object>> onComplete, int shopId)
        {
            SendServerRequest(onComplete, "CARD_PUZZLE_SHOW", "shop_id", shopId);
        }

        /// <summary>
        /// Sends the same shop id key as CARD_PUZZLE_SHOW, plus an item id.
        /// </summary>
        public void SendCardPuzzleUse(Action<Dictionary<string, object>> onComplete, int shopId, int itemId)
        {
            SendServerRequest(onComplete, "CARD_PUZZLE_USE", "shop_id", shopId, "item_id", itemId);
        }

        /// <summary>
        /// Requests the friend list with no parameters.
        /// </summary>
        public void FriendGetList(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "FRIEND_GET_LIST");
        }

        /// <summary>
        /// The friend requests below all send the other player's id under UserID.
        /// </summary>
        public void FriendSendRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "FRIEND_SEND_REQUEST", "UserID", playerId);
        }

        public void FriendAcceptRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "FRIEND_ACCEPT_REQUEST", "UserID", playerId);
        }

        public void FriendDenyRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "FRIEND_DENY_REQUEST", "UserID", playerId);
        }

        public void FriendRemove(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "FRIEND_REMOVE", "UserID", playerId);
        }

        /// <summary>
        /// FRIEND_SEND_GIFT and FRIEND_RECEIVE_GIFT take the friend's id, not a gift id.
        /// </summary>
        public void FriendSendGift(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "FRIEND_SEND_GIFT", "UserID", playerId);
        }

        public void FriendReceiveGift(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, "FRIEND_RECEIVE_GIFT", "UserID", playerId);
        }

        /// <summary>
        /// The reply carries the challenge server's endpoint under "serverData".
        /// </summary>
        public void GetListChallenge(Action<Dictionary<string, object>> onComplete)
        {
            // The command name comes from the BCExternalEvent constant rather than a literal.
            SendServerRequest(onComplete, BCExternalEvent.GET_LIST_CHALLENGE);
        }

        #endregion
    }
}
