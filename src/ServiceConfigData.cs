/*
 * Turns the service configuration dictionary into this object's fields and, mostly, into settings
 * on the shared BCConfig.Api and BCConfig statics, then answers whether a named feature is locked
 * for the current player. Parse reads the device section, URLs, languages, maintenance info and
 * many optional keys. Most optional keys overwrite their setting only when present, while the
 * multiple-shot flags fall back to true when absent. Lock data is loaded into a list by
 * ParseLimitFunctionData, turned into a name-keyed cache by ReloadLimitFunction using the player's
 * level and VIP level, and queried through GetLockedFunction. The ProcessLimitFunction overloads
 * apply that answer to UI objects by showing, hiding or disabling them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Studio;
using Studio.BC;

public class ServiceConfigData
{
    /// <summary>
    /// Raw lock entries from the last ParseLimitFunctionData call, in server order;
    /// ReloadLimitFunction builds the cache from this list.
    /// </summary>
    private readonly List<LimitFunctionData> _lstLimitFunctionData = new List<LimitFunctionData>();
    /// <summary>
    /// Maps a function name to its LimitFunctionData when it was locked for the player at the last
    /// reload, or to null when it was unlocked. An empty cache triggers a rebuild on the next
    /// lookup.
    /// </summary>
    private readonly Dictionary<string, LimitFunctionData> _listCachedLimitFunction = new Dictionary<string, LimitFunctionData>();

    public ServiceConfigData()
    {

    }

    public string Device;
    public string Version;
    public bool CanGoGame;
    public string IapType;
    public string CpidUrl;
    public string ResourceUrl;
    public string AssetBundleUrl;
    public string Asset2DVersion;
    public string AssetBundleVersion;
    public string[] LanguageList;
    public string LanguageDefault;
    public string FontDefault;
    public bool IsMaintainServer;
    public string TitileMaintain;
    public string MessageMaintain;
    public string MessageBoxTitle;
    public string CloseText;
    public int MaxThread;
    public bool IsHaveNotifyBoard;
    public bool forceUpdateGame;
    public string forceUpdateGameMessage;
    public string forceUpdateGameUrl;
    public Dictionary<string, object> FirstAsset;

    public bool IsSandBox;
    public string LoginWebGLUrl;
    public string RegisterWebGLUrl;
    public string MG;
	public string DataConfigUrl;

    #region parser data
    public ServiceConfigData Parse(Dictionary<string, object> dicData)
    {
        // GetDevice picks the key of the device section, whose value is itself a JSON string and
        // is parsed into a second dictionary here.
        Device = GetDevice();
        Dictionary<string, object> dicDevice = Studio.Utils.JsonToDictionary(dicData.Get<string>(Device, true));
        Version = dicDevice.Get<string>("version", true);
        CanGoGame = dicDevice.Get<bool>("can_go_game", true);
        IapType = dicDevice.Get<string>("iap_type", true);
        CpidUrl = dicDevice.Get<string>("1", true);
        ResourceUrl = dicData.Get<string>("resource", true);
        AssetBundleUrl = dicData.Get<string>("assetbundle", true);

        // Each element is cast to string; a non-string element throws InvalidCastException.
        var language_list = dicData.Get<List<object>>("language_list", true);
        LanguageList = new string[language_list.Count];
        for (int i = 0; i < language_list.Count; i++)
        {
            LanguageList[i] = (string)language_list[i];
        }
        LanguageDefault = dicData.Get<string>("language_default", true);
        FontDefault = dicData.Get<string>("font_default", true);

        Dictionary<string, object> dicMaintain = dicData.Get<Dictionary<string, object>>("maintain_server", true);
        IsMaintainServer = dicMaintain.Get<bool>("is_maintain", true);
        TitileMaintain = dicMaintain.Get<string>("title", true);
        MessageMaintain = dicMaintain.Get<string>("message", true);

        // MaxThread falls back to 1 when the key is absent.
        MaxThread = dicData.ContainsKey("max_thread") ? dicData.Get<int>("max_thread", true) : 1;
        forceUpdateGame = dicData.Get<int>("force_update_game", true).ToBool();
		forceUpdateGameMessage = dicData.Get<string>("force_update_game_message", true);
		forceUpdateGameUrl = dicData.Get<string>("force_update_game_url", true);
		

		MessageBoxTitle = dicData.Get<string>("message_box_title", true);
		CloseText = dicData.Get<string>("close_text", true);

        BCConfig.Api.WebUrl = dicData.Get<string>("login_url", true);

        // Zero or negative values leave both timeout settings as they were, so 0 keeps the
        // existing values.
        var timeOut = dicData.Get<int>("request_time_out", true);
        if (timeOut > 0)
        {
            BCConfig.Api.RequestTimeOutGame = timeOut;
            BCConfig.Api.RequestTimeOut = timeOut;
        }
		if (dicData.ContainsKey("data_config_url")){
			DataConfigUrl = dicData.Get<string>("data_config_url", true);
		}
        
        // Fills _lstLimitFunctionData, which GetLockedFunction reads. It is separate from the
        // limit_function list appended to BCCache further down.
        if (dicData.ContainsKey("gioi_han_tinh_nang_data"))
        {
            ParseLimitFunctionData(dicData.Get<List<object>>("gioi_han_tinh_nang_data", true));
        }
       

        // ParseDataInGame has an empty body, so this call changes nothing.
        ParseDataInGame(dicData);

        BCConfig.Api.M_gameOS = Utils.GetGameOS();

        // mgName is lowercased before it is stored; pmName is lowercased the same way, but only
        // when present.
        BCConfig.Api.MGName = dicData.Get<string>("mgName", true).ToLower();

        if (dicData.ContainsKey("pmName"))
        {
            BCConfig.Api.PMName = dicData.Get<string>("pmName", true).ToLower();
        }

        if (dicData.ContainsKey("max_inventory_chosen_quantity"))
        {
            Studio.BC.BCConfig.Api.MaxBuyQuantity = dicData.Get<int>("max_inventory_chosen_quantity", true);
        }
        

        if (dicData.ContainsKey("chat_max_message"))
        {
            BCConfig.Api.MaxChatMessage = dicData.Get<int>("chat_max_message", true);
        }

        if (dicData.ContainsKey("chat_max_message_length"))
        {
            BCConfig.Api.MaxChatMessageLength = dicData.Get<int>("chat_max_message_length", true);
        }

        if (dicData.ContainsKey("has_update_asset"))
        {
            BaseLoader2.IsCheckUpdate = dicData.Get<int>("has_update_asset", true).ToBool();
        }

        if (dicData.ContainsKey("is_play_fish_hook"))
        {
            Studio.BC.BCConfig.Api.IsPlayFishHook = dicData.Get<int>("is_play_fish_hook", true).ToBool();
        }

        if (dicData.ContainsKey("adCountDown"))
        {
            Studio.BC.BCConfig.Api.AdCountDown = dicData.Get<int>("adCountDown", true);
        }

        if (dicData.ContainsKey("totalAdViewToday"))
        {
            Studio.BC.BCConfig.Api.TotalAdViewToday = dicData.Get<int>("totalAdViewToday", true);
        }

        if (dicData.ContainsKey("goldAddViewAd"))
        {
            Studio.BC.BCConfig.Api.GoldAddViewAd = dicData.Get<long>("goldAddViewAd", true);
        }

        if (dicData.ContainsKey("currencyViewAd"))
        {
            Studio.BC.BCConfig.Api.CurrencyViewAd = dicData.Get<int>("currencyViewAd", true);
        }
        if (dicData.ContainsKey("maxGoldAds"))
        {
            Studio.BC.BCConfig.Api.MaxGoldAds = dicData.Get<long>("maxGoldAds", true);
        }
        if (dicData.ContainsKey("suiteIdGiftUpdateInfo"))
        {
            Studio.BC.BCConfig.Api.UpdateInfoSuiteID = dicData.Get<int>("suiteIdGiftUpdateInfo", true);
        }
        if (dicData.ContainsKey("suiteIdGiftLinkAccount"))
        {
            Studio.BC.BCConfig.Api.LinkFacebookSuiteID = dicData.Get<int>("suiteIdGiftLinkAccount", true);
        }

        if (dicData.ContainsKey("afk_kick_seconds"))
        {
            Studio.BC.BCConfig.Api.AFKKickThreshHold = dicData.Get<int>("afk_kick_seconds", true);
        }

        if (dicData.ContainsKey("fb_upload_url"))
        {
            Studio.BC.BCConfig.Api.FBUploadURL = dicData.Get<string>("fb_upload_url", true);
        }

        if (dicData.ContainsKey("WebGLStreamingAssetUrl"))
        {
            Studio.BC.BCConfig.Api.WebGLStreamingAssetUrl = dicData.Get<string>("WebGLStreamingAssetUrl", true);
        }

        if (dicData.ContainsKey("is_fix_screen_size"))
        {
            Studio.BC.BCConfig.Api.isFixScreenSize = dicData.Get<int>("is_fix_screen_size", true).ToBool();
        }

        if (dicData.ContainsKey("is_show_random_tutorial"))
        {
            Studio.BC.BCConfig.Api.isShowRandomTutorial = dicData.Get<int>("is_show_random_tutorial", true).ToBool();
        }

        if (dicData.ContainsKey("random_tutorial_delay_time"))
        {
            Studio.BC.BCConfig.Api.RandomTutorialDelayTime = dicData.Get<int>("random_tutorial_delay_time", true);
        }

        if (dicData.ContainsKey("random_tutorial_duration_time"))
        {
            Studio.BC.BCConfig.Api.RandomTutorialDurationTime = dicData.Get<int>("random_tutorial_duration_time", true);
        }

        if (dicData.ContainsKey("random_tutorial_max_time"))
        {
            Studio.BC.BCConfig.Api.RandomTutorialMaxTime = dicData.Get<int>("random_tutorial_max_time", true);
        }

        if (dicData.ContainsKey("gId"))
        {
            BCConfig.GameId = dicData.Get<int>("gId", true);
        }

        #region show hide button login facebook, iap, tutorial, dang ky

        if (dicData.ContainsKey("IsShowLoginFacebook"))
        {
            Studio.BC.BCConfig.Api.IsShowLoginFacebook = dicData.Get<int>("IsShowLoginFacebook", true).ToBool();
        }

        if (dicData.ContainsKey("IsShowIap"))
        {
            Studio.BC.BCConfig.Api.IsShowIap = dicData.Get<int>("IsShowIap", true).ToBool();
        }

        if (dicData.ContainsKey("IsShowSignUp"))
        {
            Studio.BC.BCConfig.Api.IsShowSignUp = dicData.Get<int>("IsShowSignUp", true).ToBool();
        }

        if (dicData.ContainsKey("IsShowQuickPlay"))
        {
            Studio.BC.BCConfig.Api.IsShowQuickPlay = dicData.Get<int>("IsShowQuickPlay", true).ToBool();
        }
        

        // IsShow18Warning is consulted only when resources are remote and IsReview is already
        // true, so this key can switch review mode off but never on.
        if (!BCResource.Api.IsLocalResource && BCConfig.Api.IsReview)
        {
            if (dicData.ContainsKey("IsShow18Warning"))
            {
                BCConfig.Api.IsReview = dicData.Get<int>("IsShow18Warning", true).ToBool();
            }
        }
        #endregion

        #region OneSignal
        BCConfig.isDisableOneSignal = dicData.Get<int>("one_signal_is_disable", true).ToBool();
        BCConfig.NotificationAppId = dicData.Get<string>("one_signal_notification_app_id", true);
        BCConfig.NotificationProjectNumber = dicData.Get<string>("one_signal_notification_project_number", true);
        if (BCConfig.NotificationProjectNumber == string.Empty)
        {
            BCConfig.NotificationProjectNumber = null;
        }
        #endregion


        // Appends each entry to BCCache.Api.DataConfig.LimitFunction without clearing that list
        // here; each element must be a Dictionary<string, object>.
        if (dicData.ContainsKey("limit_function"))
        {
            var limitFunc = dicData.Get<List<object>>("limit_function", true);
            if (limitFunc != null)
            {
                foreach (Dictionary<string, object> func in limitFunc)
                {
                    BCCache.Api.DataConfig.LimitFunction.Add(new LimitFunctionData(func));
                }
            }
        }

        if (dicData.ContainsKey("game_condition_url"))
        {
            BCConfig.Api.ConditionAndAgreementUrl = dicData.Get<string>("game_condition_url", true);
            DebugX.Log("game_condition_url: " + BCConfig.Api.ConditionAndAgreementUrl);
        }

        if (dicData.ContainsKey("max_item_mail_receive_all"))
        {
            BCConfig.Api.Max_item_mail_receive_all = dicData.Get<int>("max_item_mail_receive_all", true);
        }

        if (dicData.ContainsKey("is_show_language_change"))
            BCConfig.Api.IsShowChangeLanguage = dicData.Get<int>("is_show_language_change", true).ToBool();

        if (dicData.ContainsKey("fb_fanpage"))
            BCConfig.Api.FacebookFanpageUrl = dicData.Get<string>("fb_fanpage", true);

        // Chooses which data config URL key applies to the current resource config type; any other
        // type leaves BCConfig.Api.DataConfigUrl unchanged. The instance field DataConfigUrl set
        // earlier is a separate value.
        switch (BCConfig.Api.ResourceConfigType)
        {
            case EnumResourceConfigType.Dev:
                BCConfig.Api.DataConfigUrl = dicData.Get<string>("dataconfigurl_dev", true);
                break;

            case EnumResourceConfigType.QC:
                BCConfig.Api.DataConfigUrl = dicData.Get<string>("dataconfigurl_qc", true);
                break;

            case EnumResourceConfigType.Online:
                BCConfig.Api.DataConfigUrl = dicData.Get<string>("dataconfigurl_online", true);
                break;

            default:
                break;
        }

        if (dicData.ContainsKey("show_event_tutorial"))
        {
            BCConfig.Api.IsShowEventTutorial = dicData.Get<int>("show_event_tutorial", true).ToBool();
        }

        if (dicData.ContainsKey("errorKey_egt"))
        {
            Studio.BC.BCConfig.Api.EGTUrl = dicData.Get<string>("errorKey_egt", true);
        }

        // Multiple shot
        if (dicData.ContainsKey("is_use_multiple_shot_in_battle"))
        {
            BCConfig.Api.IsUseMultipleShotInBattle = dicData.Get<int>("is_use_multiple_shot_in_battle", true).ToBool();
        }
        else
        {
            // When the key is absent the flag is set to true rather than left at its earlier
            // value; the challenge, tournament and PK flags below follow the same rule.
            BCConfig.Api.IsUseMultipleShotInBattle = true;
        }

        // Multiple shot in challenge
        if (dicData.ContainsKey("is_use_multiple_shot_in_challenge"))
        {
            BCConfig.Api.IsUseMultipleShotInChallenge = dicData.Get<int>("is_use_multiple_shot_in_challenge", true).ToBool();
        }
        else
        {
            BCConfig.Api.IsUseMultipleShotInChallenge = true;
        }

        // Multiple shot in tournament
        if (dicData.ContainsKey("is_use_multiple_shot_in_tournament"))
        {
            BCConfig.Api.IsUseMultipleShotInTournament = dicData.Get<int>("is_use_multiple_shot_in_tournament", true).ToBool();
        }
        else
        {
            BCConfig.Api.IsUseMultipleShotInTournament = true;
        }

        // Multiple shot in battle pk
        if (dicData.ContainsKey("is_use_multiple_shot_in_pk"))
        {
            BCConfig.Api.IsUseMultipleShotInPK = dicData.Get<int>("is_use_multiple_shot_in_pk", true).ToBool();
        }
        else
        {
            BCConfig.Api.IsUseMultipleShotInPK = true;
        }

        
        if (dicData.ContainsKey("max_multiple_shot_angle"))
        {
            BCConfig.Api.MaxMultipleShotAngle = dicData.Get<float>("max_multiple_shot_angle", true);
        }

        if (dicData.ContainsKey("max_bullet_on_screen"))
        {
            BCConfig.Api.MaxBulletOnScreen = dicData.Get<int>("max_bullet_on_screen", true);
        }

        if (dicData.ContainsKey("bullet_delay_origin"))
        {
            BCConfig.Api.M_Bullet_Delay_Origin = dicData.Get<float>("bullet_delay_origin", true);
        }

        if (dicData.ContainsKey("delay_send_catchfish"))
        {
            BCConfig.Api.M_Delay_Send_CatchFish = dicData.Get<float>("delay_send_catchfish", true);
        }

        if (dicData.ContainsKey("max_smart_fox_response_data"))
        {
            BCConfig.Api.MaxSmartFoxResponseCommandWithoutIgnoreCommands = dicData.Get<int>("max_smart_fox_response_data", true);
        }

        if (dicData.ContainsKey("max_smart_fox_response_data_total"))
        {
            BCConfig.Api.MaxSmartFoxResponseCommandTotal = dicData.Get<int>("max_smart_fox_response_data_total", true);
        }
        
        if (dicData.ContainsKey("smart_fox_send_ignore_command_list"))
        {
            var ignoreCommands = dicData.Get<List<object>>("smart_fox_send_ignore_command_list", true);
            // A new list replaces any previous one, so the server list fully defines the ignore
            // set. The foreach casts each element to string, so a non-string element throws
            // InvalidCastException.
            BCConfig.Api.SmartfoxSendIgnoreCommandList = new List<string>();
            foreach (string ignoreCommand in ignoreCommands)
            {
                BCConfig.Api.SmartfoxSendIgnoreCommandList.Add(ignoreCommand);
            }
        }

        if (dicData.ContainsKey("smart_fox_response_ignore_command_list"))
        {
            var ignoreCommands = dicData.Get<List<object>>("smart_fox_response_ignore_command_list", true);
            BCConfig.Api.SmartfoxResponseIgnoreCommandList = new List<string>();
            foreach (string ignoreCommand in ignoreCommands)
            {
                BCConfig.Api.SmartfoxResponseIgnoreCommandList.Add(ignoreCommand);
            }
        }

        return this;
    }

    public void ParseDataInGame(Dictionary<string, object> dicData)
    {

    }

    /// <summary>
    /// Always returns "Android", so Parse reads the Android device section whatever the running
    /// platform.
    /// </summary>
    public string GetDevice()
    {
        return "Android";
    }

    /// <summary>
    /// Replaces the raw lock list, and a null argument yields an empty list. The cache is not
    /// cleared here, so new data takes effect only after ReloadLimitFunction runs or when the cache
    /// is already empty.
    /// </summary>
    public void ParseLimitFunctionData(List<object> lstData)
    {
        _lstLimitFunctionData.Clear();
        if (lstData == null)
        {
            lstData = new List<object>();
        }

        for (var i = 0; i < lstData.Count; i++)
        {
            // Each element must be a Dictionary<string, object>; other types throw
            // InvalidCastException.
            _lstLimitFunctionData.Add(new LimitFunctionData((Dictionary<string, object>)lstData[i]));
        }
    }

    #endregion


    /// <summary>
    /// Gets the locked function.
    /// </summary>
    /// <returns>The locked function.</returns>
    /// <param name="funName">Fun name.</param>
    public LimitFunctionData GetLockedFunction(string funName)
    {
        // The cache is built on the first lookup. If the raw list is empty, the cache stays empty
        // and is rebuilt on every call. Once built it is not refreshed automatically, so a level
        // or VIP change needs an explicit ReloadLimitFunction.
        if (_listCachedLimitFunction.Count == 0)
        {
            ReloadLimitFunction();
        }

        if (_listCachedLimitFunction.ContainsKey(funName))
        {
            return _listCachedLimitFunction[funName];
        }
        else
        {
            // Unknown names return null, the same value as an unlocked function, so
            // IsUnlockedFunction reports them as unlocked.
            DebugX.LogWarning("Function " + funName + " cần kiểm tra không có trong danh sách");
            return null;
        }
    }

    /// <summary>
    /// Reloads the limit function.
    /// </summary>
    public void ReloadLimitFunction()
    {
        // Rebuilds from scratch; Dictionary.Add below throws ArgumentException if two entries
        // share a FunctionName.
        _listCachedLimitFunction.Clear();
        for (int i = 0; i < _lstLimitFunctionData.Count; i++)
        {
            LimitFunctionData data = _lstLimitFunctionData[i];
            // Unlocked only when both thresholds are met. For example, with LevelUnlock 10 and
            // VipLeveUnlock 2, a level 12, VIP 1 player fails the VIP check, so the data is stored
            // and the function counts as locked.
            if (BCModel.Api.Player.InfoBase.Level >= data.LevelUnlock &&
                BCModel.Api.Player.InfoBase.VIPLevel >= data.VipLeveUnlock)
            {
                _listCachedLimitFunction.Add(data.FunctionName, null);
            }
            else
            {
                _listCachedLimitFunction.Add(data.FunctionName, data);
            }
        }
    }

    public bool IsUnlockedFunction(string funName)
    {
        // True both for unlocked names and for names absent from the lock list.
        return GetLockedFunction(funName) == null;
    }

    public bool ProcessLimitFunction(string funName, Button btn)
    {
        if (btn == null)
        {
            DebugX.LogError(this + ":ProcessLimitFunction button of funName <" + funName + "> is null...");
            return false;
        }

        // Looks for a child named Text carrying a Text2 for the lock label; a missing child or
        // component leaves txt null, which the three-argument overload handles.
        var trans = btn.transform.Find("Text");
        Text2 txt = null;
        if (trans == null)
        {
        }
        else
        {
            txt = trans.GetComponent<Text2>();
        }
        return ProcessLimitFunction(funName, btn, txt);
    }

    public bool ProcessLimitFunction(string funName, Toggle btn)
    {
        var trans = btn.transform.Find("Text");
        Text2 txt = null;
        if (trans == null)
        {
        }
        else
        {
            txt = trans.GetComponent<Text2>();
        }
        return ProcessLimitFunction(funName, btn, txt);
    }

    /// <summary>
    /// Queries the instance held in BCConfig.Api.ServiceConfigData, which need not be this one. A
    /// locked function hides the object. An unlocked one activates it only when defaultParam is
    /// true; otherwise its active state is left as is.
    /// </summary>
    public bool ProcessLimitFunction(string funName, GameObject gobj, bool defaultParam = false)
    {
        LimitFunctionData data = BCConfig.Api.ServiceConfigData.GetLockedFunction(funName);
        if (data == null)
        {
            if (defaultParam)
            {
                gobj.gameObject.SetActive(true);
            }
            return true;
        }
        else
        {
            gobj.gameObject.SetActive(false);
            return false;
        }
    }

    public bool ProcessLimitFunction(string funName, Button btn, Text2 txt)
    {
        LimitFunctionData data = BCConfig.Api.ServiceConfigData.GetLockedFunction(funName);
        // Reset to enabled and visible first, so a control locked by an earlier call is restored
        // once the function unlocks.
        btn.interactable = true;
        btn.gameObject.SetActive(true);
        if (data == null)
        {
            if (txt != null)
            {
                // Clearing alternativeText and refreshing lets the label go back to its normal
                // localised text.
                txt.alternativeText = string.Empty;
                txt.OnLanguageChanged();
            }
            return true;
        }

        // HiddenType.disable keeps the button visible but not interactable, with a label built
        // from LevelUnlock; for example, LevelUnlock 15 fills the ID_GUI_LEVEL_UNLOCK text with
        // 15. Any other hidden type hides the button, and both paths return false.
        if (data.hiddenType == HiddenType.disable)
        {
            if (txt != null)
            {
                List<object> tokens = new List<object>();
                tokens.Add(data.LevelUnlock);
                txt.alternativeText = LanguageManager.api.GetKey("ID_GUI_LEVEL_UNLOCK", tokens);
                txt.OnLanguageChanged();
            }
            btn.interactable = false;
        }
        else
        {
            btn.gameObject.SetActive(false);
        }
        return false;
    }

    /// <summary>
    /// Same steps as the Button overload, applied to a Toggle: reset, then clear the label when
    /// unlocked, or disable with the level label, or hide when locked.
    /// </summary>
    public bool ProcessLimitFunction(string funName, Toggle btn, Text2 txt)
    {
        LimitFunctionData data = BCConfig.Api.ServiceConfigData.GetLockedFunction(funName);
        btn.interactable = true;
        btn.gameObject.SetActive(true);
        if (data == null)
        {
            if (txt != null)
            {
                txt.alternativeText = string.Empty;
                txt.OnLanguageChanged();
            }
            return true;
        }

        if (data.hiddenType == HiddenType.disable)
        {
            if (txt != null)
            {
                List<object> tokens = new List<object>();
                tokens.Add(data.LevelUnlock);
                txt.alternativeText = LanguageManager.api.GetKey("ID_GUI_LEVEL_UNLOCK", tokens);
                txt.OnLanguageChanged();
            }
            btn.interactable = false;
        }
        else
        {
            btn.gameObject.SetActive(false);
        }
        return false;
    }
}
