// Stand-in for Facebook.Unity.FB (Facebook SDK for Unity): initialises at once, is never logged in; the app link is the host's setting (none by default).
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => false;

        // The link the app was opened with, as the host's settings give it.
        public static string AppLinkUrl { get; set; } = "";

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new AppLinkResult { Url = AppLinkUrl });
        }

        private class AppLinkResult : IAppLinkResult
        {
            public string Url { get; set; }
        }
    }
}
