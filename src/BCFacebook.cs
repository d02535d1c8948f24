using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in (the SDK's session) and avatars.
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
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
    }

    /// <summary>
    /// Only Facebook accounts show Facebook avatars, and they sign in only with an SDK session.
    /// </summary>
    public void GetAvatar(string facebookId, Action<Sprite> onLoaded)
    {
        // No picture is fetched (that takes the SDK's signed-in session, FB.IsLoggedIn): the
        // callback gets none, and the caller hides the image.
        onLoaded(null);
    }
}
