// Stand-in for UnityEngine.Input: the mouse the host's taps move; no touches, no keys.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public class Input
    {
        static Vector3? queuedTap;
        static int downFrame = -10;

        public static Vector3 mousePosition { get; private set; }
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];

        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == downFrame;
        /// <summary>
        /// True only on a queued tap's frame, unlike Unity's, which stays true while the button is
        /// held.
        /// </summary>
        public static bool GetMouseButton(int button) => GetMouseButtonDown(button);

        internal static void QueueTap(float x, float y) => queuedTap = new Vector3(x, y);

        internal static void NextFrame()
        {
            if (queuedTap.HasValue)
            {
                mousePosition = queuedTap.Value;
                queuedTap = null;
                downFrame = Time.frameCount;
            }
        }
    }
}
