// Stand-in for the legacy UnityEngine.WWW: a UnityWebRequest behind Unity's old download object, waited on as a yield instruction.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        AssetBundle bundle;

        public WWW(string url) : this(UnityWebRequest.Get(url))
        {
        }

        public WWW(string url, WWWForm form) : this(UnityWebRequest.Post(url, form))
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
            : this(new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(),
                postData == null ? null : new UploadHandlerRaw(postData) { contentType = WWWForm.UrlEncoded }))
        {
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
        }

        WWW(UnityWebRequest request)
        {
            this.request = request;
            request.SendWebRequest();
        }

        public override bool keepWaiting => !request.isDone;
        public bool isDone => request.isDone;
        public string url => request.url;
        public float progress => request.downloadProgress;
        public string text => isDone ? request.downloadHandler.text : "";
        public byte[] bytes => isDone ? request.downloadHandler.data ?? new byte[0] : new byte[0];

        public string error
        {
            get
            {
                if (!isDone || request.result == UnityWebRequest.Result.Success)
                {
                    return null;
                }
                return request.result == UnityWebRequest.Result.ProtocolError ? request.error.Replace("HTTP/1.1 ", "") : request.error;
            }
        }

        public AssetBundle assetBundle => bundle ?? (bundle = isDone ? AssetBundle.LoadFromMemory(bytes) : null);

        public Texture2D texture
        {
            get
            {
                var result = new Texture2D(2, 2);
                result.LoadImage(bytes);
                return result;
            }
        }

        public void Dispose() => request.Dispose();
    }
}
