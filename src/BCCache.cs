using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the data config of the session and gives prefabs by name.
/// </summary>
public class BCCache
{
    private static BCCache _api;
    public static BCCache Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCCache();
            }
            return _api;
        }
    }

    /// <summary>
    /// Never null: empty until BCLoading loads the data config.
    /// </summary>
    public DataConfig DataConfig = new DataConfig(new Dictionary<string, object>());

    public void Init()
    {
        DataConfig = new DataConfig(new Dictionary<string, object>());
    }

    public void GetButtonPrefabAsync(string name, Action<GameObject> onLoaded)
    {
        LoadPrefab(name, onLoaded);
    }

    public void GetEffectPrefabAsync(string name, Action<GameObject> onLoaded)
    {
        LoadPrefab(name, onLoaded);
    }

    public void GetFishPrefabAsync(string name, Action<GameObject> onLoaded)
    {
        LoadPrefab(name, onLoaded);
    }

    public void GetBulletPrefabAsync(string name, Action<GameObject> onLoaded)
    {
        LoadPrefab(name, onLoaded);
    }

    public void GetNetPrefabAsync(string name, Action<GameObject> onLoaded)
    {
        LoadPrefab(name, onLoaded);
    }

    /// <summary>
    /// The prefab itself (BCResource); callers make their own copies.
    /// </summary>
    private void LoadPrefab(string name, Action<GameObject> onLoaded)
    {
        BCResource.Api.StartCoroutine(BCResource.Api.LoadPrefab(name, onLoaded));
    }
}
