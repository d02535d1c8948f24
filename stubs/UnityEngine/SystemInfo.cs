// Stand-in for UnityEngine.SystemInfo: fixed answers for a stand-in device.
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier => "standin-device-0001";
    }
}
