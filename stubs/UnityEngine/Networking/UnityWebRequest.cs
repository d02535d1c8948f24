// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through one shared HttpClient; the result lands on the main thread on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly string url;
        readonly string method;
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly AsyncOperation operation = new AsyncOperation();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest(uri, "POST")
            {
                uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData))) { contentType = "application/x-www-form-urlencoded" },
                downloadHandler = new DownloadHandlerBuffer()
            };
        }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        /// <summary>
        /// A second call starts another send here, unlike Unity, which throws
        /// InvalidOperationException when a request is sent twice.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            Task.Run(Send);
            return operation;
        }

        async Task Send()
        {
            bool received = false;
            string message = null;
            byte[] body = null;
            try
            {
                if (timeout > 0)
                {
                    cancel.CancelAfter(timeout * 1000);
                }
                using (var response = await client.SendAsync(BuildMessage(), cancel.Token))
                {
                    body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    received = true;
                    if ((int)response.StatusCode >= 400)
                    {
                        message = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                message = "Request timeout";
            }
            catch (Exception e)
            {
                message = e is HttpRequestException || e is IOException ? "Cannot connect to destination host" : "Malformed URL";
            }
            EngineLoop.Post(() =>
            {
                if (received)
                {
                    message = downloadHandler?.Receive(body, message == null) ?? message;
                }
                error = message;
                operation.MarkDone();
            });
        }

        HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null)
                {
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
            }
            foreach (var header in requestHeaders)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        public void Dispose() => cancel.Cancel();
    }
}
