/*
 * Singleton socket service for the battle server, built on BCBaseService. Init binds the shared
 * BCBattleClient, registers the caller's handlers, logs in, and relays the client's retry, resume
 * and ping events. The SendRequest overloads and the named commands pass key-value pairs through
 * SendServerRequest, so session keys are appended. ChangeSecretKeys lets the server swap those
 * keys during play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCBattleService : BCBaseService
    {
        /// <summary>
        /// Created on first access with new, unlike the client, which lives on a GameObject.
        /// </summary>
        private static BCBattleService _api;
        public static BCBattleService Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCBattleService();
                }
                return _api;
            }
        }

        public System.Action<int> OnConnectionRetryAction;
        public System.Action OnConnectionResumAction;
        public System.Action<int> OnPingPongAction;

        /// <summary>
        /// Order matters here: SFConnection must be set before LoginBattleServer, because login
        /// goes through SFConnection.Init.
        /// </summary>
        public override void Init(System.Action<string, Dictionary<string, object>, System.Action<Dictionary<string, object>>> onServerResponse, System.Action<string, string> onDisconnect, System.Action<string, Dictionary<string, object>> onWebResponse, System.Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            SFConnection = BCBattleClient.Api;
            BCBattleClient.Api.RegisterDispatchEvent(onServerResponse, onDisconnect);
            //kết nối socket
            LoginBattleServer();

            // Each relay reads this service's action when the event fires, so subscribers can be
            // set or replaced after Init.
            SFConnection.OnConnectionRetryAction = (i) =>
            {
                if (OnConnectionRetryAction != null) OnConnectionRetryAction(i);
            };

            SFConnection.OnConnectionResumAction = () =>
            {
                if (OnConnectionResumAction != null) OnConnectionResumAction();
            };

            SFConnection.OnPingPongAction = (lagValue) =>
            {
                if (OnPingPongAction != null) OnPingPongAction(lagValue);
            };
        }
        /// <summary>
        /// The server address, port, id and zone come from the account's current server entry, and
        /// credentials come from the account info. Calling this again re-runs the login with those
        /// values.
        /// </summary>
        public void LoginBattleServer()
        {
            LoginSmartFox(BCModel.Api.AccountInfo.CurrentServer.BattleServer.ip,
                 BCModel.Api.AccountInfo.CurrentServer.BattleServer.port,
                  BCModel.Api.AccountInfo.BaseUserName, BCModel.Api.AccountInfo.LoginToken,
                  BCModel.Api.AccountInfo.CurrentServer.BattleServer.serverId,
                  BCModel.Api.AccountInfo.CurrentServer.BattleServer.zone,
                  BCConfig.Api.M_Language, BCConfig.Api.M_VersionCode);
        }

        #region Server Request

        /// <summary>
        /// Every SendRequest overload zeroes the battle controller's AFKKickTimer first, so any
        /// outgoing request counts as player activity.
        /// </summary>
        public void SendRequest(string cmd)
        {
            if (BCBattleController.Api != null)
            {
                BCBattleController.Api.AFKKickTimer = 0;
            }
            SendServerRequest(cmd);
        }

        public void SendRequest(string cmd, params object[] inputParams)
        {
            if (BCBattleController.Api != null)
            {
                BCBattleController.Api.AFKKickTimer = 0;
            }
            SendServerRequest(cmd, inputParams);
        }

        public void SendRequest(System.Action<Dictionary<string, object>> onComplete, string cmd, params object[] inputParams)
        {
            if (BCBattleController.Api != null)
            {
                BCBattleController.Api.AFKKickTimer = 0;
            }
            System.Action<Dictionary<string, object>> backAction = (dataResponse) =>
            {
                onComplete(dataResponse);
            };

            SendServerRequest(backAction, cmd, inputParams);
        }

        #endregion

        /// <summary>
        /// Clear comes before Add because Dictionary.Add throws on a key that already exists. The
        /// cache is non-empty afterwards, so AddSecretKey keeps these server-sent values instead of
        /// rereading player info.
        /// </summary>
        public void ChangeSecretKeys(Dictionary<string, object> data)
        {
            SecretKeys.Clear();
            SecretKeys.Add("key1", Utils.Get<string>(data, "key1"));
            SecretKeys.Add("key2", Utils.Get<string>(data, "key2"));
            SecretKeys.Add("key3", Utils.Get<string>(data, "key3"));
        }

        /// <summary>
        /// Sends only the command name plus any session keys.
        /// </summary>
        public void SendBroadcastReady(System.Action<Dictionary<string, object>> onCompleteAction)
        {
            SendServerRequest(onCompleteAction, "BROADCAST_READY");
        }

        public void SendFishGameStart(System.Action<Dictionary<string, object>> onCompleteAction, int fishID, int fishGameID, long currentGold)
        {
            SendServerRequest(onCompleteAction, "FISH_GAME_START", "FishID", fishID, "fish_game_id", fishGameID, "current_gold", currentGold);
        }

        public void SendFishGamePlay(System.Action<Dictionary<string, object>> onCompleteAction, int oneTwoThreeID, long currentGold)
        {
            SendServerRequest(onCompleteAction, "FISH_GAME_PLAY", "one_two_three_id", oneTwoThreeID, "current_gold", currentGold);
        }

        public void SendFishGameQuit(System.Action<Dictionary<string, object>> onCompleteAction, long currentGold)
        {
            SendServerRequest(onCompleteAction, "FISH_GAME_QUIT", "current_gold", currentGold);   
        }

        public void SendChangeGunIngame(System.Action<Dictionary<string, object>> onCompleteAction, int gunID)
        {
            SendServerRequest(onCompleteAction, "CHANGE_BATTLE_GUN", "GunID", gunID);
        }
    }
}
