using System;
using System.Collections;
using System.Collections.Generic;
using Studio;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Loads what the game needs after the asset bundles: the data config into BCCache, the fish paths
/// (fish_path.json beside the other resources, ServiceConfigData.ResourceUrl) and the fish hook data
/// (fish_hook.json) into BCConfig and the language table (language.json) into LanguageManager.
/// </summary>
public class BCLoading : MonoBehaviour
{
    /// <summary>
    /// Reports 0 at the start, 0.5 after the data config and 1 at the end. A file that fails to
    /// load or is not a JSON object is logged and the previous data stays.
    /// </summary>
    public IEnumerator LoadResources(Action<float> onProgress)
    {
        onProgress(0f);

        var dataConfigUrl = BCConfig.Api.DataConfigUrl;
        if (string.IsNullOrEmpty(dataConfigUrl))
        {
            dataConfigUrl = BCConfig.Api.ServiceConfigData.DataConfigUrl;
        }
        yield return Load(dataConfigUrl, data => BCCache.Api.DataConfig = new DataConfig(data));
        onProgress(0.5f);

        yield return Load(BCConfig.Api.ServiceConfigData.ResourceUrl + "fish_path.json", data => BCConfig.Api.M_FishPathData = new FishPathData().Parse(data));
        yield return Load(BCConfig.Api.ServiceConfigData.ResourceUrl + "fish_hook.json", data => BCConfig.Api.M_FishHookData.Parse(data));

        yield return Load(BCConfig.Api.ServiceConfigData.ResourceUrl + "language.json", data => LanguageManager.api.SetData(data));
        onProgress(1f);
    }

    private IEnumerator Load(string url, Action<Dictionary<string, object>> onLoaded)
    {
        using (var request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();

            var data = string.IsNullOrEmpty(request.error) ? Utils.JsonToDictionary(request.downloadHandler.text) : null;
            if (data == null)
            {
                DebugX.LogError("BCLoading " + url + ": " + (request.error ?? "not a JSON object"));
                yield break;
            }
            onLoaded(data);
        }
    }
}
