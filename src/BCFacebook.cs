using System;
using UnityEngine;

/// <summary>
/// Facebook sign-in and avatars.
/// </summary>
public class BCFacebook
{
    private static BCFacebook _api;
    public static BCFacebook Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCFacebook();
            }
            return _api;
        }
    }

    public void Init()
    {
        // TODO: lobby
    }

    public void GetAvatar(string facebookId, Action<Sprite> onLoaded)
    {
        // TODO: lobby
    }
}
