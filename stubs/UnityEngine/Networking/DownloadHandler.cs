// Stand-in for UnityEngine.Networking's download handlers: a memory buffer, and an asset bundle read from the downloaded JSON bundle file.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        public byte[] data => GetData();
        public string text => GetText();
        public bool isDone { get; private set; }

        protected virtual byte[] GetData() => null;

        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            return bytes != null && bytes.Length > 0 ? Encoding.UTF8.GetString(bytes) : "";
        }

        // Takes the response body on the main thread; returns an error message when the data cannot be used.
        internal virtual string Receive(byte[] body, bool success)
        {
            isDone = true;
            return null;
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] buffer;

        protected override byte[] GetData() => buffer;

        internal override string Receive(byte[] body, bool success)
        {
            buffer = body;
            return base.Receive(body, success);
        }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public DownloadHandlerAssetBundle(string url, uint crc)
        {
        }

        public DownloadHandlerAssetBundle(string url, uint version, uint crc)
        {
        }

        public AssetBundle assetBundle { get; private set; }

        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;

        internal override string Receive(byte[] body, bool success)
        {
            base.Receive(body, success);
            if (!success)
            {
                return null;
            }
            assetBundle = AssetBundle.LoadFromMemory(body ?? new byte[0]);
            return assetBundle == null ? "The AssetBundle could not be loaded from the downloaded data" : null;
        }
    }
}
