using System;
using System.IO;
using Studio;
using UnityEngine;

/// <summary>
/// Owns the local folder where downloaded 2D assets are kept.
/// </summary>
public class InitFirstAssetController
{
    private static InitFirstAssetController _api;
    public static InitFirstAssetController Api
    {
        get
        {
            if (_api == null)
            {
                _api = new InitFirstAssetController();
            }
            return _api;
        }
    }

    private string _localUrlAsset2D;

    /// <summary>
    /// The folder "Asset2D" under Application.persistentDataPath, created on first use; empty
    /// when it cannot be created (storage unusable).
    /// </summary>
    public string LocalUrlAsset2D
    {
        get
        {
            if (string.IsNullOrEmpty(_localUrlAsset2D))
            {
                try
                {
                    _localUrlAsset2D = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Asset2D")).FullName;
                }
                catch (Exception e)
                {
                    DebugX.LogError("LocalUrlAsset2D: " + e.Message);
                    return string.Empty;
                }
            }
            return _localUrlAsset2D;
        }
    }
}
