/*
 * Drives application startup: it applies the inspector settings to the shared configuration,
 * downloads and checks the service config, prepares asset bundles and the UI atlas, then hands off
 * to the game. Start waits a frame and calls InitGame, which copies settings into BCConfig,
 * BCResource and BaseLoader2 before calling LoadServiceConfig. That request re-sends itself on
 * network errors. ParseServiceConfig handles the response; it may follow a redirect URL or stop on
 * maintenance or a forced update. Otherwise InitResource runs InitAssetBundle and the BCLoading
 * resource load, frees memory, and activates the fish-hook view or initialises BCGameController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class GameActivator : MonoBehaviour
    {
        public GameObject LoadingContainerGo;
        public GameObject FishHookGo;
        public DownloadStatusView DownloadStatus;
        public RefPrefabManageUI AtlasPrefferrence;
        public Text VersionText;
        public Transform CanvasTranform;
        public Image LogoGame;
        public Image LogoFishHookGame;
        /// <summary>
        /// These logo sprites serve Vietnamese and every other language; LoadServiceConfig chooses
        /// between them.
        /// </summary>
        public Sprite vnTexture;
        public Sprite enTexture;

        /// <summary>
        /// ServiceConfigVersion is sent as the gameVersion query value, stored as BCConfig's
        /// version code, and shown in the version label.
        /// </summary>
        [Header("Server Settings")]
        public string ServiceConfigVersion = "999";
        public string GameVersion = "1.0.0";
        /// <summary>
        /// ConfigUrlType selects which of the three service-config links is used, both in InitGame
        /// and in GetServiceConfigRootLink.
        /// </summary>
        [Space(10)]
        public EnumConfigType ConfigUrlType = EnumConfigType.Online;
        public string ServiceConfigLink;
        public string ServiceConfigLink_Egt;
        public string ServiceConfigLink_Release;
        [Space(10)]
        public EnumResourceConfigType ResourceConfigType = EnumResourceConfigType.Server;

        /// <summary>
        /// With Resource set to Local, the atlas already referenced by AtlasPrefferrence is used
        /// and no bundles are downloaded. Internal sets BaseLoader2.IsInternalResource.
        /// </summary>
        [Header("AssetBundle Settings")]
        [Space(5)]
        public EnumResourceType Resource = EnumResourceType.Internal;
        public bool EncryptAssetBundleName = false;
        public bool HasStreamingAsset = true;
        public bool IsShowAssetBundleDebug;

        [Header("Game Settings")]
        [Space(5)]
        public bool IsShowChangeLanguage;
        public EnumLanguageConfigType DefaultLanguage = EnumLanguageConfigType.EN;
        public bool IsShowSignUp;
        public bool IsShowIap = true;
        public bool IsShowLoginFacebook = true;
        public bool IsShowQuickPlay = false;
        public bool IsReview = false;
        public bool IsPreloadPrefabs = true;
        public bool IsFixScreenSize = false;
        /// <summary>
        /// InitGame resets this to false before copying it into BCConfig and the request URL.
        /// </summary>
        [HideInInspector]
        public bool IsEmulator = false;

        [Header("Debug Settings")]
        [Space(5)]
        public bool IsSocketDebug = false;
        public bool IsUnityLog = false;
        public bool IsShowSendServerCommand = false;
        public bool IsShowServerResponseCommand = false;
        public bool IsShowSendAndResponseQueue = false;

        /// <summary>
        /// Counts failed or rejected config loads for the status text. A successful network
        /// response resets it.
        /// </summary>
        private int _retry = 0;

        private void Awake()
        {
            // The logo stays hidden until LoadServiceConfig has picked the sprite for the
            // language.
            LogoGame.gameObject.SetActive(false);
        }

        private void Start()
        {
            StartCoroutine(StartShowNphPlashScreen());
        }

        [Beebyte.Obfuscator.SkipRename]
        IEnumerator StartShowNphPlashScreen()
        {
            // Initialisation runs one frame after Start.
            yield return null;

            this.InitGame();
        }

        private void InitGame()
        {
            UnityEngine.Debug.unityLogger.logEnabled = this.IsUnityLog;
            this.LoadingContainerGo.SetActive(true);
            this.FishHookGo.SetActive(false);

            // Keeps the game running when unfocused, targets 60 fps and keeps the screen awake.
            Application.runInBackground = true;
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            UnityEngine.Debug.unityLogger.logEnabled = this.IsUnityLog;
            // The configuration is cleared before any setting is written, so every value below
            // comes from this component.
            BCConfig.Api.Clear();
            BCConfig.Api.ServiceConfig = this.ConfigUrlType;
            BCCache.Api.Init();
            BCConfig.Api.IsShowAssetBundleDebug = this.IsShowAssetBundleDebug;
            BCConfig.Api.ResourceConfigType = this.ResourceConfigType;
            BCConfig.Api.M_gameVersion = this.ServiceConfigVersion;
            BCConfig.Api.IsShowChangeLanguage = this.IsShowChangeLanguage;
            BCConfig.Api.IsShowSendServerCommand = this.IsShowSendServerCommand;
            BCConfig.Api.IsShowServerResponseCommand = this.IsShowServerResponseCommand;
            BCConfig.Api.IsShowSendAndResponseQueue = this.IsShowSendAndResponseQueue;


            // A language saved in PlayerPrefs takes priority. Otherwise the DefaultLanguage enum
            // name becomes the language code.
            string currentLanguage = PlayerPrefs.GetString("language");
            if (!string.IsNullOrEmpty(currentLanguage)) {
                BCConfig.Api.M_Language = currentLanguage;
            } else {
                BCConfig.Api.M_Language = this.DefaultLanguage.ToString();
            }

            // Beta, EGT and Online each map to their own link, and GetServiceConfigRootLink
            // repeats this choice on every load.
            switch (ConfigUrlType) {
                case EnumConfigType.Beta:
                    BCConfig.Api.ServiceConfigURL = this.ServiceConfigLink;
                    break;
                case EnumConfigType.EGT:
                    BCConfig.Api.ServiceConfigURL = this.ServiceConfigLink_Egt;
                    break;
                case EnumConfigType.Online:
                    BCConfig.Api.ServiceConfigURL = this.ServiceConfigLink_Release;
                    break;
            }
            this.IsEmulator = false;

            BCConfig.Api.IsEmulator = this.IsEmulator;
            BCConfig.Api.IsShowLoginFacebook = this.IsShowLoginFacebook;
            BCConfig.Api.IsShowSignUp = this.IsShowSignUp;
            BCConfig.Api.IsShowIap = IsShowIap;
            BCConfig.Api.IsShowQuickPlay = IsShowQuickPlay;
            BCConfig.Api.IsReview = this.IsReview;
            BCConfig.Api.IsPreloadPrefabs = this.IsPreloadPrefabs;
            BCConfig.Api.isFixScreenSize = this.IsFixScreenSize;

            // Review mode hides gem purchases; gold purchases are shown either way.
            if (BCConfig.Api.IsReview) {
                BCConfig.Api.IsShowGemIAP = false;
                BCConfig.Api.IsShowGoldIAP = true;
            } else {
                BCConfig.Api.IsShowGemIAP = true;
                BCConfig.Api.IsShowGoldIAP = true;
            }

            BCResource.Api.RefManageUI = this.AtlasPrefferrence.gameObject;
            // Local and Internal are set through two separate flags, so any other resource type
            // leaves both false.
            BCResource.Api.IsLocalResource = this.Resource == EnumResourceType.Local;
            BaseLoader2.IsInternalResource = this.Resource == EnumResourceType.Internal;
            BaseLoader2.HasStreamingAsset = this.HasStreamingAsset;
            BaseLoader2.EncryptFileName = this.EncryptAssetBundleName;

            switch (ConfigUrlType) {
                case EnumConfigType.Beta:
                // For example, Beta with the default versions reads "Beta v.1.0.0.999".
                VersionText.text = @"Beta v." + GameVersion + "." + ServiceConfigVersion;
                    break;
                case EnumConfigType.EGT:
                VersionText.text = @"Ev." + GameVersion + "." + ServiceConfigVersion;
                    break;
                case EnumConfigType.Online:
                VersionText.text = @"v." + GameVersion + "." + ServiceConfigVersion;
                    break;
            }

            // Load server config
            if (string.IsNullOrEmpty(InitFirstAssetController.Api.LocalUrlAsset2D)) {
                // Without a local 2D asset path the config load never starts, and confirming the
                // box quits the application.
                BCViewHelper.ShowMessageBoxStatic(@"Thiết bị gặp sự cố lưu trữ dữ liệu. Vui lòng restart lại thiết bị.", transform, () => {
                    Application.Quit();
                });
                return;
            }
            this.LoadServiceConfig();
        }

        private void LoadServiceConfig()
        {
            if (BCConfig.Api.M_Language == "vn") {
                // The status text adds the attempt count once retrying, such as "retry[2]" after
                // two failures. Only "vn" gets the Vietnamese status text and logo.
                this.DownloadStatus.SetDownloadStatus(@"Tải config từ máy chủ " + (_retry > 0 ? "retry[" + _retry + "]" : string.Empty));
                LogoGame.sprite = vnTexture;
                LogoFishHookGame.sprite = vnTexture;
            } else {
                this.DownloadStatus.SetDownloadStatus(@"Loading config from server " + (_retry > 0 ? "retry[" + _retry + "]" : string.Empty));
                LogoGame.sprite = enTexture;
                LogoFishHookGame.sprite = enTexture;
            }

            LogoGame.gameObject.SetActive(true);

            string gameOS = Utils.GetGameOS();

            // This call also writes the chosen link into BCConfig.Api.ServiceConfigURL.
            string url = this.GetServiceConfigRootLink();
            BCConfig.Api.M_VersionCode = ServiceConfigVersion;

            // The query carries the config version, the OS, the emulator flag as 1 or 0, the
            // locale and a generated parameter from Utils.
            url += "?gameVersion=" + ServiceConfigVersion + "&gameOS=" + gameOS + "&emulator=" + (this.IsEmulator ? 1 : 0) + "&language=" + LanguageManager.api.GetLocale() + "&" + Utils.GenerateFakeVersionForWeb();
            DebugX.Log("url:" + url);
            Studio.Resource2D.Loader.Post(url).OnComplete((content, li) => {
                this._retry = 0;
                this.ParseServiceConfig(content);
            }).OnError((error, li) => {
                // A network error re-sends the request at once, with no limit or delay in this
                // code.
                this._retry++;
                this.LoadServiceConfig();
            });
        }

        private void ParseServiceConfig(string content)
        {
            // Encrypted responses are decrypted first. Whether the response was encrypted is
            // stored later as isEncryptWebMessage.
            var hasEncrypt = Utils.SimpleEncryptDecrypt.HasEncrypt(content);
            if (hasEncrypt) {
                content = Utils.SimpleEncryptDecrypt.Decrypt(content);
            }
            DebugX.Log("ServiceContent:: " + content);
            var titleLocalize = "Lỗi config";
            // Empty content and a response code of 1 each show a box titled with suffix 1 or 2 and
            // the config version. Confirming increments _retry and calls StartCoroutine with the
            // LoadServiceConfig name.
            if (string.IsNullOrEmpty(content)) {
                DebugX.LogError(this + ":ParseServiceConfig content is null !");
                var messageBoxTitle = titleLocalize + " 1";
                messageBoxTitle += " (version:" + this.ServiceConfigVersion + ")";
                BCViewHelper.ShowMessageBoxStatic(messageBoxTitle, this.transform, () => {
                    this._retry++;
                    StartCoroutine("LoadServiceConfig");
                });
                return;
            }
            var json = Utils.JsonToDictionary(content);
            if (json.ContainsKey("code")) {
                int code = Utils.Get<int>(json, "code");
                if (code == 1) {
                    string messageBoxTitle = titleLocalize + " 2";
                    messageBoxTitle += " (version:" + this.ServiceConfigVersion + ")";
                    BCViewHelper.ShowMessageBoxStatic(messageBoxTitle, transform, () => {
                        this._retry++;
                        StartCoroutine("LoadServiceConfig");
                    });
                    return;
                }
            }

            // When the server names a config URL different from the one in use, every link is
            // replaced and the request is sent again. The comparison ends the loop once the server
            // returns the URL already in use.
            if (json.ContainsKey("service_config_url")) {
                string serviceConfigUrl = Utils.Get<string>(json, "service_config_url");
                if (serviceConfigUrl != this.GetServiceConfigRootLink()) {
                    this.SetServiceConfigURL(serviceConfigUrl);
                    this.LoadServiceConfig();
                    return;
                }
            }

            // The parsed data must be stored before CanPlayGame, which reads it.
            BCConfig.Api.ServiceConfigData = new ServiceConfigData().Parse(json);
            BCConfig.Api.isEncryptWebMessage = hasEncrypt;

            if (!CanPlayGame()) {
                return;
            }

            // Resource setup starts only when neither maintenance nor a forced update is flagged.
            StartCoroutine(InitResource());
        }

        [Beebyte.Obfuscator.SkipRename]
        IEnumerator InitResource()
        {
            DebugX.LogError("Init assetbundle resource..........");
            // Fish-hook mode passes true here, which skips the asset bundle update step.
            yield return StartCoroutine(InitAssetBundle(BCConfig.Api.IsPlayFishHook));
            // Stops here when no UI atlas is registered after InitAssetBundle.
            if (BCResource.Api.AtlasUI == null) yield break;

            // A new BCLoading component is added on every run, including reruns from
            // ShowDownloadFail.
            var bcLoading = this.gameObject.AddComponent<BCLoading>();
            DownloadStatus.SetDownloadStatus(BCConfig.Api.GetFirstLocalize("ID_GUI_EXCUTING_DATA"));
            DownloadStatus.SetDownloadProgress(0);
            // The progress callback drives the same progress bar that InitAssetBundle ends at 1.
            yield return StartCoroutine(bcLoading.LoadResources((process) => {
                this.DownloadStatus.SetDownloadProgress(process);
            }));

            // Frees assets left over from loading before the hand-off below.
            yield return Resources.UnloadUnusedAssets();

            System.GC.Collect();
            // Fish-hook mode swaps the loading view for FishHookGo; otherwise BCGameController
            // takes over.
            if (BCConfig.Api.IsPlayFishHook) {
                LoadingContainerGo.SetActive(false);
                FishHookGo.SetActive(true);
            } else {
                BCGameController.Api.Init();
            }
        }

        [Beebyte.Obfuscator.SkipRename]
        IEnumerator InitAssetBundle(bool hasInitFirstAssetBundle)
        {
            FirebaseDynamicLinks.Api.Init();
            if (Resource != EnumResourceType.Local) {
                var time = Time.realtimeSinceStartup;
                var serviceConfig = BCConfig.Api.ServiceConfigData;
                bool hasChange = false;
                // hasChange records the value BCResource.Init reports, and UpdateAssetBundle
                // receives it. Errors only update the status text, and the coroutine continues.
                yield return StartCoroutine(BCResource.Api.Init(serviceConfig.AssetBundleUrl, (change) => {
                    hasChange = change;
                }, (assetBundle, errorStr) => {
                    DownloadStatus.SetErrorStatus(errorStr);
                }));

                if (!hasInitFirstAssetBundle) {
                    DownloadStatus.SetDownloadStatus(BCConfig.Api.GetFirstLocalize("ID_GUI_UPDATING_DATA"));
                    yield return StartCoroutine(BCResource.Api.UpdateAssetBundle(hasChange, (assetName, childLoaded, child) => {
                        // For example, 3 of 12 children gives 0.25. The float cast prevents
                        // integer division, which would give 0.
                        DownloadStatus.SetDownloadProgress(childLoaded / (float)child);
                    }, (assetName, errorStr) => {
                        DownloadStatus.SetErrorStatus(assetName + " :: " + errorStr);
                    }));
                }

                DownloadStatus.SetDownloadStatus(BCConfig.Api.GetFirstLocalize("ID_GUI_INITING_DATA"));

            } else {
                // Local resources reuse the atlas object already referenced by AtlasPrefferrence.
                BCResource.Api.AtlasUI = this.AtlasPrefferrence.objectReference;
            }

            GameObject atlasPrefab = null;
            // Both paths then load the "AtlasUI" prefab through BCResource.
            yield return StartCoroutine(BCResource.Api.LoadAtlas("AtlasUI", (prefab) => {
                atlasPrefab = prefab;
            }));

            // With no prefab, the retry box is shown and the coroutine ends.
            if (atlasPrefab == null) {
                this.ShowDownloadFail();
                yield break;
            }
            // The instantiated copy replaces the atlas references in BCResource and
            // AtlasPrefferrence, and DontDestroyOnLoad keeps it across scene loads.
            var atlasGo = Instantiate(atlasPrefab);
            atlasGo.name = "_AtlasUI";
            atlasGo.transform.localPosition = Vector3.zero;
            atlasGo.transform.localScale = Vector3.one;
            BCResource.Api.AtlasUI = atlasGo;
            this.AtlasPrefferrence.objectReference = atlasGo;
            DontDestroyOnLoad(atlasGo);

            DownloadStatus.SetDownloadProgress(1);
        }

        /// <summary>
        /// Updates the Beta, EGT and Online links together, so every type uses the redirected URL.
        /// </summary>
        public void SetServiceConfigURL(string url)
        {
            this.ServiceConfigLink_Release = url;
            this.ServiceConfigLink_Egt = url;
            this.ServiceConfigLink = url;
            BCConfig.Api.ServiceConfigURL = url;
        }

        private string GetServiceConfigRootLink()
        {
            // Beta, and any type other than Online or EGT, uses ServiceConfigLink.
            string result = this.ServiceConfigLink;
            if (this.ConfigUrlType == EnumConfigType.Online) {
                result = this.ServiceConfigLink_Release;
            } else if (this.ConfigUrlType == EnumConfigType.EGT) {
                result = this.ServiceConfigLink_Egt;
            }
            // Each call stores the result in BCConfig, including the call made for the redirect
            // comparison in ParseServiceConfig.
            BCConfig.Api.ServiceConfigURL = result;
            return result;
        }

        private bool CanPlayGame()
        {
            // Maintenance is checked first, so the forced-update box does not appear while
            // maintenance is flagged.
            if (ProcessServerMaintenance()) {
                return false;
            }
            if (ProcessUpdateGame()) {
                return false;
            }

            return true;
        }

        private bool ProcessServerMaintenance()
        {
            if (BCConfig.Api.ServiceConfigData.IsMaintainServer) {
                string titile = BCConfig.Api.ServiceConfigData.TitileMaintain;
                string message = BCConfig.Api.ServiceConfigData.MessageMaintain;
                string closeBtnLocalize = BCConfig.Api.ServiceConfigData.CloseText;

                // Confirming the maintenance message quits the application.
                BCViewHelper.ShowMessageBoxStatic(message, CanvasTranform, () => {
                    Application.Quit();
                });
                return true;
            }

            return false;
        }
        private bool ProcessUpdateGame()
        {
            if (BCConfig.Api.ServiceConfigData.forceUpdateGame) {
                string messageBoxTitle = BCConfig.Api.ServiceConfigData.MessageBoxTitle;
                string message = BCConfig.Api.ServiceConfigData.forceUpdateGameMessage;
                string closeBtnLocalize = BCConfig.Api.ServiceConfigData.CloseText;

                // Confirming opens the update URL from the service config, and startup stays
                // halted.
                BCViewHelper.ShowMessageBoxStatic(message, CanvasTranform, () => {
                    Application.OpenURL(BCConfig.Api.ServiceConfigData.forceUpdateGameUrl);
                });
                return true;
            }

            return false;
        }

        private void ShowDownloadFail()
        {
            // Confirming clears the error status and reruns InitResource, which repeats
            // InitAssetBundle from the start.
            BCViewHelper.ShowMessageBoxStatic(@"Khởi tạo dữ liệu thất bại. Vui lòng tải lại dữ liệu!", transform, () => {
                DownloadStatus.SetErrorStatus(string.Empty, true);
                StartCoroutine(InitResource());
            });
        }
    }
}
