namespace Studio
{
    /// <summary>
    /// The game's logger: writes to UnityEngine.Debug, so it follows Debug.unityLogger.logEnabled.
    /// </summary>
    public static class DebugX
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
