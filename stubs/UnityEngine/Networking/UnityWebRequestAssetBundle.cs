// Stand-in for UnityEngine.Networking.UnityWebRequestAssetBundle: a GET whose download handler gives an AssetBundle.
namespace UnityEngine.Networking
{
    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle() };
    }
}
