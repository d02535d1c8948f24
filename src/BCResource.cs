using System;
using System.Collections;
using System.Collections.Generic;
using Studio;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Asset bundles and the UI atlas. The asset bundle URL holds the bundle list "bundles.json",
/// {"bundles": ["atlas", "views", ...]}, and one bundle file per listed name. Assets are looked
/// up by name in every loaded bundle; prefabs and sprites that no bundle has come from Resources.
/// </summary>
public class BCResource : MonoBehaviour
{
    private const string BundleListFile = "bundles.json";
    private const string BundleListPrefKey = "assetbundle_list";

    private static BCResource _api;

    public GameObject AtlasUI;
    public GameObject RefManageUI;
    public bool IsLocalResource;

    private string _url;
    private string _bundleListText;
    private List<string> _bundleNames = new List<string>();
    private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

    public static BCResource Api
    {
        get
        {
            if (_api == null)
            {
                GameObject go = new GameObject("_BCResource");
                _api = go.AddComponent<BCResource>();
                DontDestroyOnLoad(go);
            }
            return _api;
        }
    }

    /// <summary>
    /// Downloads the bundle list. hasChange is true when it differs from the list of the last
    /// update that loaded every bundle. A failed download reports the list URL and keeps the
    /// previous list.
    /// </summary>
    public IEnumerator Init(string url, Action<bool> onHasChange, Action<string, string> onError)
    {
        _url = url;
        var request = UnityWebRequest.Get(url + BundleListFile);
        yield return request.SendWebRequest();
        if (!string.IsNullOrEmpty(request.error))
        {
            onError(url + BundleListFile, request.error);
            yield break;
        }

        var names = Utils.Get<List<object>>(Utils.JsonToDictionary(request.downloadHandler.text), "bundles");
        if (names == null)
        {
            onError(url + BundleListFile, "no bundle list");
            yield break;
        }
        _bundleListText = request.downloadHandler.text;
        _bundleNames = names.ConvertAll(x => x.ToString());
        onHasChange(_bundleListText != PlayerPrefs.GetString(BundleListPrefKey));
    }

    /// <summary>
    /// Loads every bundle of the list, reporting (name, loaded, total) after each one. A changed
    /// list downloads every bundle again; otherwise bundles already loaded are kept. Each failed
    /// bundle is reported and the list is remembered only when none failed.
    /// </summary>
    public IEnumerator UpdateAssetBundle(bool hasChange, Action<string, int, int> onProgress, Action<string, string> onError)
    {
        bool isComplete = true;
        for (int i = 0; i < _bundleNames.Count; i++)
        {
            string bundleName = _bundleNames[i];
            if (hasChange || !_bundles.ContainsKey(bundleName))
            {
                yield return StartCoroutine(LoadBundle(bundleName, (error) =>
                {
                    isComplete = false;
                    onError(bundleName, error);
                }));
            }
            onProgress(bundleName, i + 1, _bundleNames.Count);
        }

        if (isComplete)
        {
            PlayerPrefs.SetString(BundleListPrefKey, _bundleListText);
        }
    }

    /// <summary>
    /// Local resources give the inspector's atlas (AtlasUI as GameActivator set it); otherwise
    /// the atlas prefab from the bundles, or null when no bundle has it.
    /// </summary>
    public IEnumerator LoadAtlas(string atlasName, Action<GameObject> onLoaded)
    {
        if (IsLocalResource)
        {
            onLoaded(AtlasUI);
            yield break;
        }
        yield return StartCoroutine(LoadAsset(atlasName, onLoaded));
    }

    /// <summary>
    /// The prefab named prefabName (views, effects, fish, paths, skills); the caller instantiates
    /// it.
    /// </summary>
    public IEnumerator LoadPrefab(string prefabName, Action<GameObject> onLoaded)
    {
        return LoadAsset<GameObject>(prefabName, (prefab) => onLoaded(prefab != null ? prefab : Resources.Load<GameObject>(prefabName)));
    }

    public IEnumerator LoadEffect(string effectName, Action<GameObject> onLoaded)
    {
        return LoadPrefab(effectName, onLoaded);
    }

    public IEnumerator LoadAsset2D(string assetName, Action<Sprite> onLoaded)
    {
        return LoadSprite(assetName, assetName, onLoaded);
    }

    /// <summary>
    /// Like LoadAsset2D, but runs by itself; a sprite no bundle has comes from Resources
    /// "{type}/{assetName}".
    /// </summary>
    public void LoadAsset2d(EnumDynamicImageType type, string assetName, Action<Sprite> onLoaded)
    {
        StartCoroutine(LoadSprite(type + "/" + assetName, assetName, onLoaded));
    }

    private IEnumerator LoadSprite(string resourcePath, string assetName, Action<Sprite> onLoaded)
    {
        return LoadAsset<Sprite>(assetName, (sprite) => onLoaded(sprite != null ? sprite : Resources.Load<Sprite>(resourcePath)));
    }

    /// <summary>
    /// Loads first the listed bundles not loaded yet (start-up may skip UpdateAssetBundle), then
    /// gives the first asset named assetName, or null.
    /// </summary>
    private IEnumerator LoadAsset<T>(string assetName, Action<T> onLoaded) where T : UnityEngine.Object
    {
        foreach (string bundleName in _bundleNames.FindAll(x => !_bundles.ContainsKey(x)))
        {
            yield return StartCoroutine(LoadBundle(bundleName, (error) => DebugX.LogError("BCResource: bundle <" + bundleName + "> " + error)));
        }

        T asset = null;
        foreach (var bundle in _bundles.Values)
        {
            asset = bundle.LoadAsset<T>(assetName);
            if (asset != null)
            {
                break;
            }
        }
        onLoaded(asset);
    }

    private IEnumerator LoadBundle(string bundleName, Action<string> onError)
    {
        AssetBundle oldBundle;
        if (_bundles.TryGetValue(bundleName, out oldBundle))
        {
            oldBundle.Unload(false);
            _bundles.Remove(bundleName);
        }

        var request = UnityWebRequestAssetBundle.GetAssetBundle(_url + bundleName);
        yield return request.SendWebRequest();
        var bundle = string.IsNullOrEmpty(request.error) ? DownloadHandlerAssetBundle.GetContent(request) : null;
        if (bundle == null)
        {
            onError(string.IsNullOrEmpty(request.error) ? "not an asset bundle" : request.error);
            yield break;
        }
        _bundles[bundleName] = bundle;
    }
}
