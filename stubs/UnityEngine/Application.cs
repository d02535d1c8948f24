// Stand-in for UnityEngine.Application: Quit ends the host's loop; OpenURL writes to the log.
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; internal set; } = Directory.GetCurrentDirectory();

        public static void Quit() => EngineLoop.quitPending = true;
        public static void CancelQuit() => EngineLoop.quitCancelled = true;

        public static void OpenURL(string url) => EngineLoop.Output.WriteLine("OpenURL: " + url);
    }
}
