using System;
using System.Collections.Generic;

namespace Studio.BC
{
    /// <summary>
    /// Lobby service: web login, the lobby socket and the requests of the lobby and its popups.
    /// </summary>
    public class BCGameService : BCBaseService
    {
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

        public override void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            DebugX.Log("BCGameService.Init");
            // TODO: lobby
        }

        /// <summary>
        /// Logs in with the saved login, or shows the Login screen when there is none.
        /// </summary>
        public void CheckFirstOpen()
        {
            DebugX.Log("BCGameService.CheckFirstOpen");
            // TODO: lobby
        }

        #region Account

        public void LoginFacebook(string accessToken)
        {
            // TODO: lobby
        }

        public void LoginWebGame()
        {
            // TODO: lobby
        }

        public void CreatePlayer()
        {
            // TODO: lobby
        }

        public void ChangeSecretKeys(Dictionary<string, object> data)
        {
            // TODO: lobby
        }

        public void GetTimeServer(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: lobby
        }

        public void PingServer()
        {
            // TODO: lobby
        }

        public void SendChangeLanguage()
        {
            // TODO: lobby
        }

        public void SendBroadcastReady(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: lobby
        }

        public void RegisterPushNotification(Action<Dictionary<string, object>> onComplete, int accountId, string playerId, string pushToken)
        {
            // TODO: lobby
        }

        public void ExtendServerJoined(int serverType)
        {
            // TODO: battle
        }

        public void ExtendServerLeft(int serverType)
        {
            // TODO: battle
        }

        #endregion

        #region Popups

        public void MailGetAll(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void GetLeaderboard(int type, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void GetVipInfo(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void GetOtherUserInfo(Action<Dictionary<string, object>> onComplete, int userId)
        {
            // TODO: battle
        }

        public void BuyShopItem(int shopItemId, int quantity, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void InventoryUseItem(int itemId, int quantity, EnumItemType itemType, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void SendGiftCode(string code, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void SendAchievementTitle(int titleId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void GetListEvent(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void GetEventDetail(int eventType, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void ReceiveEventReward(int eventType, int eventDetailId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void GetEventDailyWheel(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void SendEventDailyWheelSpin(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void SendCardPuzzleShow(Action<Dictionary<string, object>> onComplete, int shopId)
        {
            // TODO: popups
        }

        public void SendCardPuzzleUse(Action<Dictionary<string, object>> onComplete, int shopId, int itemId)
        {
            // TODO: popups
        }

        public void FriendGetList(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void FriendSendRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void FriendAcceptRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void FriendDenyRequest(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void FriendRemove(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void FriendSendGift(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void FriendReceiveGift(int playerId, Action<Dictionary<string, object>> onComplete)
        {
            // TODO: popups
        }

        public void GetListChallenge(Action<Dictionary<string, object>> onComplete)
        {
            // TODO: challenge
        }

        #endregion
    }
}
