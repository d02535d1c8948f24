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
        #region Commands

        private const string WebLogin = "LOGIN";
        private const string WebLoginWebGame = "LOGIN_WEB_GAME";
        private const string WebRegisterPushNotification = "REGISTER_PUSH_NOTIFICATION";
        private const string CmdCreatePlayer = "CREATE_PLAYER";
        private const string CmdGetTimeServer = "GET_TIME_SERVER";
        private const string CmdPing = "PING";
        private const string CmdChangeLanguage = "CHANGE_LANGUAGE";
        private const string CmdBroadcastReady = "BROADCAST_READY";
        private const string CmdExtendServerJoined = "EXTEND_SERVER_JOINED";
        private const string CmdExtendServerLeft = "EXTEND_SERVER_LEFT";
        private const string CmdMailGetAll = "MAIL_GET_ALL";
        private const string CmdGetLeaderboard = "GET_LEADERBOARD";
        private const string CmdGetVipInfo = "GET_VIP_INFO";
        private const string CmdGetOtherUserInfo = "GET_OTHER_USER_INFO";
        private const string CmdBuyShopItem = "BUY_SHOP_ITEM";
        private const string CmdInventoryUseItem = "INVENTORY_USE_ITEM";
        private const string CmdGiftCode = "GIFT_CODE";
        private const string CmdAchievementTitle = "ACHIEVEMENT_TITLE";
        private const string CmdGetListEvent = "GET_LIST_EVENT";
        private const string CmdGetEventDetail = "GET_EVENT_DETAIL";
        private const string CmdReceiveEventReward = "RECEIVE_EVENT_REWARD";
        private const string CmdGetEventDailyWheel = "GET_EVENT_DAILY_WHEEL";
        private const string CmdEventDailyWheelSpin = "EVENT_DAILY_WHEEL_SPIN";
        private const string CmdCardPuzzleShow = "CARD_PUZZLE_SHOW";
        private const string CmdCardPuzzleUse = "CARD_PUZZLE_USE";
        private const string CmdFriendGetList = "FRIEND_GET_LIST";
        private const string CmdFriendSendRequest = "FRIEND_SEND_REQUEST";
        private const string CmdFriendAcceptRequest = "FRIEND_ACCEPT_REQUEST";
        private const string CmdFriendDenyRequest = "FRIEND_DENY_REQUEST";
        private const string CmdFriendRemove = "FRIEND_REMOVE";
        private const string CmdFriendSendGift = "FRIEND_SEND_GIFT";
        private const string CmdFriendReceiveGift = "FRIEND_RECEIVE_GIFT";

        #endregion

        private static BCGameService _api;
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

        private Action<string, Dictionary<string, object>> _onWebResponse;
        private Action<string, Dictionary<string, object>> _onWebserviceError;

        public override void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            DebugX.Log("BCGameService.Init");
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

            var data = saved.JsonToDictionary();
            var account = BCModel.Api.AccountInfo;
            account.BaseUserName = data.Get<string>("login_name");
            account.BasePassword = data.Get<string>("login_pass");
            account.UserLoginType = (EnumUserType)data.Get<int>("login_type");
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
            SendWebRequest(OnLoginComplete, OnLoginError, WebLogin, "username", account.BaseUserName, "password", account.BasePassword, "login_type", (int)account.UserLoginType);
        }

        private void OnLoginComplete(Dictionary<string, object> data)
        {
            var account = BCModel.Api.AccountInfo;
            account.LoginToken = data.Get<string>("token");
            account.UserId = data.Get<int>("uid");
            // ServerData.Parse reads CurrentServer.Id for the battle and chat endpoints, so the
            // server is made current before it is parsed.
            account.CurrentServer = new ServerData();
            account.CurrentServer.Parse((Dictionary<string, object>)data.Get<List<object>>("servers")[0]);

            if (_onWebResponse != null) _onWebResponse(WebLogin, data);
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
            if (_onWebserviceError != null) _onWebserviceError(WebLogin, data);
        }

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
                BCViewHelper.Api.HideLoading();
                BCViewHelper.Api.Main.Show("Login");
                return;
            }

            if (!string.IsNullOrEmpty(accessToken))
            {
                BCModel.Api.AccountInfo.FBAccessToken = accessToken;
            }
            LoginLobby();
        }

        public void LoginWebGame()
        {
            SendWebRequest(null, WebLoginWebGame, "uid", BCModel.Api.Player.InfoBase.PlayerId, "token", BCModel.Api.AccountInfo.LoginToken,
                "serverId", BCModel.Api.AccountInfo.CurrentServer.Id);
        }

        public void CreatePlayer()
        {
            SendServerRequest(CmdCreatePlayer);
        }

        /// <summary>
        /// Replaces all three keys at once; later requests send these in place of the ones taken
        /// from player info.
        /// </summary>
        public void ChangeSecretKeys(Dictionary<string, object> data)
        {
            SecretKeys.Clear();
            SecretKeys.Add("key1", Utils.Get<string>(data, "key1"));
            SecretKeys.Add("key2", Utils.Get<string>(data, "key2"));
            SecretKeys.Add("key3", Utils.Get<string>(data, "key3"));
        }

        public void GetTimeServer(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdGetTimeServer);
        }

        public void PingServer()
        {
            SendServerRequest(CmdPing);
        }

        public void SendChangeLanguage()
        {
            SendServerRequest(CmdChangeLanguage, "language", BCConfig.Api.M_Language);
        }

        public void SendBroadcastReady(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdBroadcastReady);
        }

        /// <summary>
        /// A web-service call: it can run before the socket is up.
        /// </summary>
        public void RegisterPushNotification(Action<Dictionary<string, object>> onComplete, int accountId, string playerId, string pushToken)
        {
            SendWebRequest(onComplete, WebRegisterPushNotification, "accountId", accountId, "playerId", playerId, "pushToken", pushToken);
        }

        public void ExtendServerJoined(int serverType)
        {
            SendServerRequest(CmdExtendServerJoined, "type", serverType);
        }

        public void ExtendServerLeft(int serverType)
        {
            SendServerRequest(CmdExtendServerLeft, "type", serverType);
        }

        #endregion

        #region Popups

        public void MailGetAll(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdMailGetAll);
        }

        public void GetLeaderboard(int type, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdGetLeaderboard, "type", type);
        }

        public void GetVipInfo(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdGetVipInfo);
        }

        public void GetOtherUserInfo(Action<Dictionary<string, object>> onComplete, int userId)
        {
            SendServerRequest(onComplete, CmdGetOtherUserInfo, "UserID", userId);
        }

        public void BuyShopItem(int shopItemId, int quantity, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdBuyShopItem, "shop_id", shopItemId, "quantity", quantity);
        }

        public void InventoryUseItem(int itemId, int quantity, EnumItemType itemType, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdInventoryUseItem, "id", itemId, "quantity", quantity, "itemGroupType", (int)itemType);
        }

        public void SendGiftCode(string code, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdGiftCode, "code", code);
        }

        public void SendAchievementTitle(int titleId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdAchievementTitle, "id", titleId);
        }

        public void GetListEvent(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdGetListEvent);
        }

        public void GetEventDetail(int eventType, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdGetEventDetail, "type", eventType);
        }

        public void ReceiveEventReward(int eventType, int eventDetailId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdReceiveEventReward, "type", eventType, "event_detail_id", eventDetailId);
        }

        public void GetEventDailyWheel(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdGetEventDailyWheel);
        }

        public void SendEventDailyWheelSpin(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdEventDailyWheelSpin);
        }

        /// <summary>
        /// BCGameController opens the puzzle view from the CARD_PUZZLE_SHOW reply itself.
        /// </summary>
        public void SendCardPuzzleShow(Action<Dictionary<string, object>> onComplete, int shopId)
        {
            SendServerRequest(onComplete, CmdCardPuzzleShow, "shop_id", shopId);
        }

        public void SendCardPuzzleUse(Action<Dictionary<string, object>> onComplete, int shopId, int itemId)
        {
            SendServerRequest(onComplete, CmdCardPuzzleUse, "shop_id", shopId, "item_id", itemId);
        }

        public void FriendGetList(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdFriendGetList);
        }

        public void FriendSendRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdFriendSendRequest, "UserID", playerId);
        }

        public void FriendAcceptRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdFriendAcceptRequest, "UserID", playerId);
        }

        public void FriendDenyRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdFriendDenyRequest, "UserID", playerId);
        }

        public void FriendRemove(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdFriendRemove, "UserID", playerId);
        }

        public void FriendSendGift(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdFriendSendGift, "UserID", playerId);
        }

        public void FriendReceiveGift(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, CmdFriendReceiveGift, "UserID", playerId);
        }

        /// <summary>
        /// The reply carries the challenge server's endpoint under "serverData".
        /// </summary>
        public void GetListChallenge(Action<Dictionary<string, object>> onComplete)
        {
            SendServerRequest(onComplete, BCExternalEvent.GET_LIST_CHALLENGE);
        }

        #endregion
    }
}
