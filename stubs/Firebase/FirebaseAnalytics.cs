// Stand-in for Firebase.Analytics.FirebaseAnalytics (Firebase Unity SDK): each call is written to the log.
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// Nothing is sent anywhere; the real SDK uploads these events and properties to Firebase
    /// Analytics.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue) => Log("LogEvent", name, parameterName, parameterValue);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Log("LogEvent", name, parameterName, parameterValue);
        public static void LogEvent(string name, string parameterName, long parameterValue) => Log("LogEvent", name, parameterName, parameterValue);
        public static void LogEvent(string name, string parameterName, double parameterValue) => Log("LogEvent", name, parameterName, parameterValue);
        public static void SetCurrentScreen(string screenName, string screenClass) => Log("SetCurrentScreen", screenName, screenClass);
        public static void SetUserId(string userId) => Log("SetUserId", userId);
        public static void SetUserProperty(string name, string property) => Log("SetUserProperty", name, property);

        private static void Log(string call, params object[] args)
        {
            Debug.Log("[Firebase] " + call + "(" + string.Join(", ", args) + ")");
        }
    }
}
