/*
 * Base class for the game's network services. It builds request payloads as flat arrays of
 * alternating key and value, then sends them either to a SmartfoxServerClient socket or to
 * BCWebService. Socket payloads get the player's three session keys appended. Web payloads get
 * device and client fields put in front. SFConnection stays null here until a subclass assigns it,
 * as BCBattleService's Init does.
 */
using System.Collections.Generic;
using Studio.Socket;
using UnityEngine;
using Firebase.Analytics;
using Facebook.Unity;
using System.Linq;
using System;

namespace Studio.BC
{
    public class BCBaseService
    {
        public Action<bool> OnConnectionStatusAction;
        public Action<string> OnConnectionLostStatusAction;
        public Action<short, SBaseResponse> OnExtensionResponseAction;

        /// <summary>
        /// Cache of the three session keys appended to socket requests. SecretKeys creates it on
        /// first access, and it can be filled from player info or replaced by a subclass.
        /// </summary>
        private Dictionary<string, string> _secretKeys;

        public Dictionary<string, string> SecretKeys
        {
            get
            {
                if (_secretKeys == null)
                {
                    _secretKeys = new Dictionary<string, string>();
                }

                return _secretKeys;
            }
        }

        protected SmartfoxServerClient SFConnection;

        private void OnApplicationQuit()
        {
            Disconnect();
        }

        #region Init

        public virtual void Init(Action<string, Dictionary<string, object>, Action<Dictionary<string, object>>> onServerResponse, Action<string, string> onDisconnect, Action<string, Dictionary<string, object>> onWebResponse, Action<string, Dictionary<string, object>> onWebserviceError = null)
        {
            //do nothing
        }

        #endregion

        #region Server Requests

        //[,] => [k1,v1,k2,v2...]

        protected object[] AddSecretKey(params object[] keyValueHash)
        {
            // Copies the caller's pairs into a new list so the caller's array is not changed, then
            // appends the keys. Example: ("FishID", 5) gives ["FishID", 5, "key1", k1, "key2", k2,
            // "key3", k3].
            List<object> myKeyValueHash = new List<object>();
            if (keyValueHash != null)
                myKeyValueHash.AddRange(keyValueHash.ToList()); //add current keyvalueHash

            // Until player info is inited, no keys are added, so ("FishID", 5) goes out as just
            // ["FishID", 5] and a null input becomes an empty array.
            if (BCModel.Api.Player.IsInited)
            {
                // Player info is read only while the cache is empty. Once filled, here or by
                // ChangeSecretKeys, the cached values are used as they are.
                if (SecretKeys.Count == 0)
                {
                    SecretKeys.Add("key1", BCModel.Api.Player.InfoBase.Key1);
                    SecretKeys.Add("key2", BCModel.Api.Player.InfoBase.Key2);
                    SecretKeys.Add("key3", BCModel.Api.Player.InfoBase.Key3);
                }
                //add secretKey
                myKeyValueHash.Add("key1"); myKeyValueHash.Add(SecretKeys["key1"]);
                myKeyValueHash.Add("key2"); myKeyValueHash.Add(SecretKeys["key2"]);
                myKeyValueHash.Add("key3"); myKeyValueHash.Add(SecretKeys["key3"]);
            }
            return myKeyValueHash.ToArray();
        }

        /// <summary>
        /// The wrapper passes the response dictionary straight to onComplete and tolerates a null
        /// callback.
        /// </summary>
        protected void SendServerRequest(Action<Dictionary<string, object>> onComplete, string cmd, params object[] keyValueHash)
        {
            DateTime startUrlRequest = DateTime.Now; // Log

            System.Action<Dictionary<string, object>> backAction = (data) =>
            {
                DateTime endUrlRequest = DateTime.Now;
                if (onComplete != null)
                {
                    onComplete(data);
                }
            };

            SFConnection.Send(backAction, cmd, AddSecretKey(keyValueHash));
        }

        /// <summary>
        /// Variant with no response callback; it does nothing while SFConnection is unset.
        /// </summary>
        protected void SendServerRequest(string cmd, params object[] keyValueHash)
        {
            if (SFConnection != null)
                SFConnection.Send(cmd, AddSecretKey(keyValueHash));
        }

        /// <summary>
        /// Fixed pairs go first and the caller's pairs follow in order. ("userId", 7) is sent as
        /// [gameOS, os, gameVersion, version, language, lang, emulator, 0 or 1, userId, 7]. Session
        /// keys are not added to web calls.
        /// </summary>
        public void SendWebRequest(Action<Dictionary<string, object>> onComplete, Action<Dictionary<string, object>> onError, string command, params object[] wParame)
        {
            List<object> wParams = new List<object>
            {
                "gameOS",BCConfig.Api.M_gameOS,"gameVersion", BCConfig.Api.M_gameVersion,
                "language",BCConfig.Api.M_Language,"emulator", BCConfig.Api.IsEmulator ? 1 : 0
            };

            if (wParame != null && wParame.Length > 0)
            {
                foreach (var param in wParame)
                {
                    wParams.Add(param);
                }
            }
            BCWebService.Api.CallWebService(onComplete, onError, command, wParams.ToArray());
        }

        /// <summary>
        /// Same payload as the public overload, but passes null for onError.
        /// </summary>
        protected void SendWebRequest(Action<Dictionary<string, object>> onComplete, string command, params object[] wParame)
        {
            List<object> wParams = new List<object>
            {
                "gameOS",BCConfig.Api.M_gameOS,"gameVersion", BCConfig.Api.M_gameVersion,
                "language",BCConfig.Api.M_Language,"emulator", BCConfig.Api.IsEmulator ? 1 : 0
            };

            if (wParame != null && wParame.Length > 0)
            {
                foreach (var param in wParame)
                {
                    wParams.Add(param);
                }
            }
            BCWebService.Api.CallWebService(onComplete, null, command, wParams.ToArray());
        }

        #endregion

        #region SmartfoxServer Methods

        /// <summary>
        /// The argument order differs from Init's: serverId goes before token, and an empty string
        /// fills the slot after zoneName.
        /// </summary>
        protected void LoginSmartFox(string serverIp, int serverPort, string userName, string token, int serverId, string zoneName, string language, string version)
        {
            SFConnection.Init(serverIp, serverPort, userName, serverId, token, zoneName, string.Empty, language, version);
        }


        public bool IsConnected()
        {
            return SFConnection != null && SFConnection.IsConnected;
        }

        public void Disconnect()
        {
            if (SFConnection != null)
                SFConnection.Disconnect();
        }

        #endregion

        #region SFConnection Response callback functions

        /// <summary>
        /// These handlers relay client events to the public actions and skip any action that is
        /// unset. OnExtensionResponse passes the response's Command together with the response.
        /// </summary>
        private void OnConnection(bool isSuccess)
        {
            if (OnConnectionStatusAction != null) OnConnectionStatusAction(isSuccess);
        }

        private void OnConnectionLost(string reason)
        {
            if (OnConnectionLostStatusAction != null) OnConnectionLostStatusAction(reason);
        }

        private void OnExtensionResponse(SBaseResponse evt)
        {
            if (OnExtensionResponseAction != null) OnExtensionResponseAction(evt.Command, evt);
        }

        #endregion
    }
}
