using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Settings of the running game: the inspector values GameActivator copies in, the values of the
    /// service config, the game state and a few gameplay constants. The global BCConfig is the same
    /// class, so both names reach the one instance.
    /// </summary>
    public class BCConfig
    {
        private static BCConfig _api;
        public static BCConfig Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new global::BCConfig();
                }
                return _api;
            }
        }

        #region Service config (static)

        public static int GameId;
        public static bool isDisableOneSignal;
        public static string NotificationAppId;
        public static string NotificationProjectNumber;

        #endregion

        #region Build settings

        public EnumConfigType ServiceConfig;
        public string ServiceConfigURL = string.Empty;
        public EnumResourceConfigType ResourceConfigType;
        public string M_gameVersion;
        public string M_VersionCode;
        public string M_gameOS;
        public string M_Language;
        public bool IsDebug;
        public bool IsEmulator;
        public bool IsReview;
        public bool IsPreloadPrefabs;
        public bool isFixScreenSize;
        public bool IsShowAssetBundleDebug;
        public bool IsShowChangeLanguage;
        public bool IsShowLoginFacebook;
        public bool IsShowSignUp;
        public bool IsShowIap;
        public bool IsShowQuickPlay;
        public bool IsShowGemIAP;
        public bool IsShowGoldIAP;
        public bool IsShowSendServerCommand;
        public bool IsShowServerResponseCommand;
        public bool IsShowSendAndResponseQueue;

        #endregion

        #region Service config

        public ServiceConfigData ServiceConfigData;
        public bool isEncryptWebMessage;
        public string WebUrl;
        public string DataConfigUrl;
        public string EGTUrl;
        public string FBUploadURL;
        public string WebGLStreamingAssetUrl;
        public string ConditionAndAgreementUrl;
        public string FacebookFanpageUrl;
        public string MGName;
        public string PMName;
        public int RequestTimeOut = 30;
        public int RequestTimeOutGame = 30;
        public int MaxSmartFoxResponseCommandWithoutIgnoreCommands = 50;
        public int MaxSmartFoxResponseCommandTotal = 200;
        public List<string> SmartfoxSendIgnoreCommandList;
        public List<string> SmartfoxResponseIgnoreCommandList;
        public bool IsPlayFishHook;
        public bool IsShowEventTutorial;
        public bool isShowRandomTutorial;
        public int RandomTutorialDelayTime;
        public int RandomTutorialDurationTime;
        public int RandomTutorialMaxTime;
        public int MaxBuyQuantity = 99;
        public int MaxChatMessage;
        public int MaxChatMessageLength;
        public int Max_item_mail_receive_all;
        public int AdCountDown = 60;
        public int TotalAdViewToday = 5;
        public long GoldAddViewAd;
        public int CurrencyViewAd;
        public long MaxGoldAds;
        public int UpdateInfoSuiteID;
        public int LinkFacebookSuiteID;
        public int AFKKickThreshHold = 300;
        public bool IsUseMultipleShotInBattle = true;
        public bool IsUseMultipleShotInChallenge;
        public bool IsUseMultipleShotInTournament;
        public bool IsUseMultipleShotInPK = true;
        public float MaxMultipleShotAngle = 30f;
        public int MaxBulletOnScreen = 30;
        public float M_Bullet_Delay_Origin = 0.2f;
        public float M_Delay_Send_CatchFish = 0.5f;

        #endregion

        #region Lobby

        public GAME_STATE GameState;
        public GAME_STATE LobbyState;
        public long NextRemainingTime;
        public bool isShowPuzzleCardButton;
        public bool isShowTreasureWheelButton;
        public bool isShowLixiButton;
        public bool isShowWebIap;
        public List<string> DynamicImageTitles = new List<string>();
        public Action CloseCurrentMinigameView;

        #endregion

        #region Battle

        public GameBattleData GameBattleData = new GameBattleData();
        public FishPathData M_FishPathData = new FishPathData();
        public FishHookData M_FishHookData = new FishHookData();
        public GunKindInfo MyselfGunKindInfo;
        public int CurrentMultipleShot = 1;
        public int M_ChallengeQuickBuyNumber;
        public int M_MaxSkillCardPurchase = 99;
        public float MinAngleGun = 10f;
        public float MaxAngleGun = 180f;
        // Path assets are in Unity units, the 1280x720 screen in pixels at 100 per unit.
        public float M_ScalePath = 100f;
        public float M_WaterDeep = 1000f;
        public float M_MedalEffectTime = 3f;
        public float M_BroadcastSpeed = 100f;
        public int M_BroadcastMessageLoop = 2;

        private readonly Dictionary<EnumGunSpeedSource, float> _gunBulletSpeeds = new Dictionary<EnumGunSpeedSource, float>();

        /// <summary>
        /// Seconds between two shots: the origin delay shortened by every active speed bonus, in
        /// percent. Example: 0.2 s with a 100% bonus gives 0.1 s.
        /// </summary>
        public float M_BulletDelay
        {
            get
            {
                float bonus = 0;
                foreach (var speed in _gunBulletSpeeds.Values)
                {
                    bonus += speed;
                }
                return M_Bullet_Delay_Origin * 100f / (100f + bonus);
            }
        }

        /// <summary>
        /// Adding the same source again replaces its bonus.
        /// </summary>
        public void AddGunBulletSpeed(EnumGunSpeedSource source, float speedPercent)
        {
            _gunBulletSpeeds[source] = speedPercent;
        }

        public void RemoveGunBulletSpeed(EnumGunSpeedSource source)
        {
            _gunBulletSpeeds.Remove(source);
        }

        #endregion

        /// <summary>
        /// Back to the lobby state of a fresh start: no battle, no speed bonus, single shot.
        /// </summary>
        public void Clear()
        {
            GameState = GAME_STATE.LOBBY;
            LobbyState = GAME_STATE.LOBBY;
            GameBattleData = new GameBattleData();
            MyselfGunKindInfo = null;
            CurrentMultipleShot = 1;
            NextRemainingTime = 0;
            CloseCurrentMinigameView = null;
            _gunBulletSpeeds.Clear();
        }

        public bool DemoGameState()
        {
            return GameState == GAME_STATE.DEMO;
        }

        public bool TournamentGameState()
        {
            return GameState == GAME_STATE.TOURNAMENT;
        }

        /// <summary>
        /// Any state with a battle on the battle server; not the demo, whose fish go to DemoBattleController.
        /// </summary>
        public bool AllBattleGameState()
        {
            return GameState != GAME_STATE.LOBBY && GameState != GAME_STATE.DEMO;
        }

        /// <summary>
        /// A mini-game is open while it has registered how to close itself.
        /// </summary>
        public bool MinigameGameState()
        {
            return CloseCurrentMinigameView != null;
        }

        #region Localize before the language table is loaded

        private static readonly Dictionary<string, string[]> FirstLocalize = new Dictionary<string, string[]>
        {
            {"ID_GUI_EXCUTING_DATA", new[] {"Processing data", "Đang xử lý dữ liệu"}},
            {"ID_GUI_UPDATING_DATA", new[] {"Updating data", "Đang cập nhật dữ liệu"}},
            {"ID_GUI_INITING_DATA", new[] {"Initializing data", "Đang khởi tạo dữ liệu"}},
        };

        /// <summary>
        /// Start-up texts in English, or Vietnamese when the language is "vn"; an unknown key
        /// returns the key.
        /// </summary>
        public string GetFirstLocalize(string key)
        {
            string[] texts;
            if (!FirstLocalize.TryGetValue(key, out texts))
            {
                return key;
            }
            return M_Language == "vn" ? texts[1] : texts[0];
        }

        #endregion

        #region EGT store

        /// <summary>
        /// Query of the store page, e.g. "type=gem&uid=12&token=abc".
        /// </summary>
        public string GetEGTParams(EGTOpenType type)
        {
            return "type=" + type.ToString().ToLower() + "&uid=" + BCModel.Api.AccountInfo.UserId + "&token=" + BCModel.Api.AccountInfo.LoginToken;
        }

        public string GetGemParams()
        {
            return GetEGTParams(EGTOpenType.GEM);
        }

        public static string GetEGTUrl(string param)
        {
            return Api.EGTUrl + (Api.EGTUrl.Contains("?") ? "&" : "?") + param;
        }

        /// <summary>
        /// The gem store page exists only when the service config gives an EGT URL.
        /// </summary>
        public static bool HasOpenGem()
        {
            return !string.IsNullOrEmpty(Api.EGTUrl);
        }

        public static void OpenGemUrl(string param)
        {
            Application.OpenURL(GetEGTUrl(param));
        }

        #endregion
    }
}
