// Stand-in for UnityEngine.Time: the frame clock the host advances.
using System.Diagnostics;

namespace UnityEngine
{
    public class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void Advance(float seconds)
        {
            deltaTime = Mathf.Min(seconds, 1f / 3f) * scale;
            time += deltaTime;
            frameCount++;
        }
    }
}
