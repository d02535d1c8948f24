// Stand-in for UnityEngine.Input: the mouse the host's taps move; no touches, no keys.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Input
    {
        static Vector3? queuedTap;
        static int downFrame = -10;

        public static Vector3 mousePosition { get; private set; }
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];

        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == downFrame;
        public static bool GetMouseButton(int button) => GetMouseButtonDown(button);
        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == downFrame + 1;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => false;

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
