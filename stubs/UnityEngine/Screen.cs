// Stand-in for UnityEngine.Screen and SleepTimeout: a fixed 1280x720 screen.
namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        /// <summary>
        /// Fixed here; Unity reports the real resolution.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
