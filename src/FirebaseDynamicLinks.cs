/*
 * A persistent singleton that starts Firebase and the Facebook SDK, captures incoming links,
 * reports them to the game backend and wraps Firebase Analytics calls. Init checks Firebase
 * dependencies asynchronously and, if they are available, subscribes OnDynamicLink. Separately, it
 * initializes Facebook, or reuses an initialized SDK, and then fetches the app link. A Facebook
 * app link is kept in deepLinkUrl and sent as UPDATE_DEEPLINK. A Firebase dynamic link is kept in
 * refLinkUrl and sent as UPDATE_REFLINK. The SetLogEvent overloads are what the tracking
 * components call.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Studio;
using Firebase;
using Firebase.Analytics;
using Firebase.DynamicLinks;
using Facebook.Unity;

public class FirebaseDynamicLinks : MonoBehaviour
{
    /// <summary>
    /// Set by OnDynamicLink and sent by CallRefLink and UpdateRefLink.
    /// </summary>
    public string refLinkUrl = string.Empty;
	/// <summary>
	/// Set from the Facebook app link result and sent by CallDeepLink and UpdateDeepLink.
	/// </summary>
	public string deepLinkUrl = string.Empty;
    /// <summary>
    /// Becomes true only once dependencies are available and the link handler is subscribed; if
    /// dependencies fail it stays false.
    /// </summary>
    public bool firebaseInitialized = false;
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    static FirebaseDynamicLinks _api;
    /// <summary>
    /// The first access creates a GameObject carrying this component and keeps it across scene
    /// loads; an instance added to a scene by other means is never stored in _api.
    /// </summary>
    public static FirebaseDynamicLinks Api
    {
        get
        {
            if (_api == null)
            {
                GameObject instanceObject = new GameObject("_FirebaseDynamicLinks");
                _api = instanceObject.AddComponent<FirebaseDynamicLinks>();
                DontDestroyOnLoad(instanceObject);
            }
            return _api;
        }
    }

    public void Init()
    {
        // The dependency check runs asynchronously, and the Facebook setup below does not wait for
        // it.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                DebugX.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
            }

            return;
        });

        if (!FB.IsInitialized)
        {
            // InitDeepLink is the init callback, so the app link is requested once the SDK is
            // ready; OnHideUnity handles the game being hidden or shown.
            FB.Init(InitDeepLink, OnHideUnity);
        }
        else
        {
            InitDeepLink();
        }
    }

    public void InitDeepLink()
    {
        // Without an initialized SDK, no app link is requested.
        if (FB.IsInitialized)
        {
            FB.GetAppLink(delegate (IAppLinkResult appLinkResult)
            {
                deepLinkUrl = appLinkResult.Url;
                DebugX.LogError("FB.GetAppLink: " + deepLinkUrl);
                // CallDeepLink skips an empty URL, so a launch without an app link sends nothing.
                CallDeepLink();
            });
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 stops scaled time and time-driven updates until it goes back to 1.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    void InitializeFirebase()
    {
        // Only called when dependencies are Available; a second call would subscribe the handler
        // twice.
        DynamicLinks.DynamicLinkReceived += OnDynamicLink;
        firebaseInitialized = true;
    }

    public void CallDeepLink()
    {
        DebugX.LogError("CallDeepLink: " + deepLinkUrl);
        if (!string.IsNullOrEmpty(deepLinkUrl))
        {
            // Sends the UPDATE_DEEPLINK request with the URL and this device's identifier; both
            // callbacks only log the reply.
            Studio.BC.BCGameService.Api.SendWebRequest(delegate (Dictionary<string, object> dataComplete)
            {
                DebugX.Log("CallDeepLink: " + Utils.DeepTrace(dataComplete, 0));
            }, delegate (Dictionary<string, object> dataError)
            {
                DebugX.LogError("CallDeepLink: " + Utils.DeepTrace(dataError, 0));
            }, "UPDATE_DEEPLINK", "url", deepLinkUrl, "deviceId", Utils.GetDeviceUniqueIdentifier());
        }
    }

    /// <summary>
    /// Sends the same request as CallDeepLink, so the stored URL can be resent later.
    /// </summary>
    public void UpdateDeepLink()
    {
        DebugX.LogError("UpdateDeepLink: " + deepLinkUrl);
        if (!string.IsNullOrEmpty(deepLinkUrl))
        {
            Studio.BC.BCGameService.Api.SendWebRequest(delegate (Dictionary<string, object> dataComplete)
            {
                DebugX.Log("CallDeepLink: " + Utils.DeepTrace(dataComplete, 0));
            }, delegate (Dictionary<string, object> dataError)
            {
                DebugX.LogError("CallDeepLink: " + Utils.DeepTrace(dataError, 0));
            }, "UPDATE_DEEPLINK", "url", deepLinkUrl, "deviceId", Utils.GetDeviceUniqueIdentifier());
        }
    }

    public void CallRefLink()
    {
        DebugX.LogError("CallDeepLink: " + refLinkUrl);
        if (!string.IsNullOrEmpty(refLinkUrl))
        {
            Studio.BC.BCGameService.Api.SendWebRequest(delegate (Dictionary<string, object> dataComplete)
            {
                // Unsubscribing after a successful reply means no later dynamic link this session
                // is reported.
                DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
                DebugX.Log("CallDeepLink: " + Utils.DeepTrace(dataComplete, 0));
            }, delegate (Dictionary<string, object> dataError)
            {
                DebugX.LogError("CallDeepLink: " + Utils.DeepTrace(dataError, 0));
            }, "UPDATE_REFLINK", "url", refLinkUrl, "deviceId", Utils.GetDeviceUniqueIdentifier());
        }
    }

    public void UpdateRefLink()
    {
        DebugX.LogError("UpdateRefLink: " + refLinkUrl);
        if (!string.IsNullOrEmpty(refLinkUrl))
        {
            // Resends the stored referral link, but unlike CallRefLink it leaves the link handler
            // subscribed.
            Studio.BC.BCGameService.Api.SendWebRequest(delegate (Dictionary<string, object> dataComplete)
            {
                DebugX.Log("CallRefLink: " + Utils.DeepTrace(dataComplete, 0));
            }, delegate (Dictionary<string, object> dataError)
            {
                DebugX.LogError("CallRefLink: " + Utils.DeepTrace(dataError, 0));
            }, "UPDATE_REFLINK", "url", refLinkUrl, "deviceId", Utils.GetDeviceUniqueIdentifier());
        }
    }

    public void TrackingUserOS(string OS)
    {
        DebugX.Log("FirebaseOSTracking: " + FirebaseEvent.UserLogin + " : " + FirebaseParam.LoginOs + " : " + OS);
        // Logs a user_login event with the login_os parameter set to the given OS string.
        SetLogEvent(FirebaseEvent.UserLogin, FirebaseParam.LoginOs, OS);
    }

    public void SetUserName(string userName)
    {
        FirebaseAnalytics.SetUserId(userName);
    }

    public void SetUserProperty(string propertyName, string propertyValue)
    {
        FirebaseAnalytics.SetUserProperty(propertyName, propertyValue);
    }

    /// <summary>
    /// The SetLogEvent overloads differ only in the type of the parameter value passed to LogEvent.
    /// </summary>
    public void SetLogEvent(string evtName, string parmsName, string parmsValue)
    {
        FirebaseAnalytics.LogEvent(evtName, parmsName, parmsValue);
    }

    public void SetLogEvent(string evtName, string parmsName, int parmsValue)
    {
        FirebaseAnalytics.LogEvent(evtName, parmsName, parmsValue);
    }

    public void SetLogEvent(string evtName, string parmsName, float parmsValue)
    {
        FirebaseAnalytics.LogEvent(evtName, parmsName, parmsValue);
    }

    public void SetLogEvent(string evtName, string parmsName, long parmsValue)
    {
        FirebaseAnalytics.LogEvent(evtName, parmsName, parmsValue);
    }

    public void SetCurrentScreen(string currentScreen, string className)
    {
        FirebaseAnalytics.SetCurrentScreen(currentScreen, className);
    }

    void OnDynamicLink(object sender, EventArgs args)
    {
        // Event arguments of any other type are ignored.
        var eventArgs = args as ReceivedDynamicLinkEventArgs;
        if (eventArgs != null)
        {
            // OriginalString keeps the URL text exactly as received rather than in normalized
            // form.
            refLinkUrl = eventArgs.ReceivedDynamicLink.Url.OriginalString;
            CallRefLink();
        }
    }
}
