// Stand-in for Unity Ads (legacy UnityEngine.Advertisements API): no ad network; an ad is ready only when the host's settings say what it answers (Answer).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // What every shown ad answers; null: no ad is ever ready.
        public static ShowResult? Answer { get; set; }

        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static bool IsReady() => Answer != null;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(Answer ?? ShowResult.Failed);
        }
    }
}
