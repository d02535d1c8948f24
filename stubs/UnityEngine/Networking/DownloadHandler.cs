// Stand-in for UnityEngine.Networking's download handlers: a memory buffer, and an asset bundle read from the downloaded JSON bundle file.
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        public virtual string text => "";

        // Takes the response body on the main thread; returns an error message when the data cannot be used.
        internal abstract string Receive(byte[] body, bool success);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] buffer;

        public override string text => buffer != null ? Encoding.UTF8.GetString(buffer) : "";

        internal override string Receive(byte[] body, bool success)
        {
            buffer = body;
            return null;
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle assetBundle;

        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;

        internal override string Receive(byte[] body, bool success)
        {
            if (!success)
            {
                return null;
            }
            assetBundle = AssetBundle.LoadFromMemory(body);
            return assetBundle == null ? "The AssetBundle could not be loaded from the downloaded data" : null;
        }
    }
}
