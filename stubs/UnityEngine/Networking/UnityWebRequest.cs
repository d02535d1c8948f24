// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through one shared HttpClient ("file://" reads files); the result lands on the main thread on a later frame.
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
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;
        bool aborted;

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url) : this(url, "GET")
        {
        }

        public UnityWebRequest(string url, string method) : this(url, method, null, null)
        {
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public Result result { get; private set; }
        public bool isDone => result != Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public float downloadProgress => isDone ? 1f : 0f;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Post(string uri, string postData)
        {
            return WithBody(uri, "POST", Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "")), WWWForm.UrlEncoded);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData) => WithBody(uri, "POST", formData.data, WWWForm.UrlEncoded);

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var field in formFields)
            {
                form.AddField(field.Key, field.Value);
            }
            return Post(uri, form);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData) => WithBody(uri, "PUT", bodyData, null);
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData));

        static UnityWebRequest WithBody(string uri, string method, byte[] body, string contentType)
        {
            var upload = new UploadHandlerRaw(body) { contentType = contentType };
            return new UnityWebRequest(uri, method, new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public string GetResponseHeader(string name) => responseHeaders.TryGetValue(name, out var value) ? value : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be modified");
            }
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Task.Run(Send);
            return operation;
        }

        async Task Send()
        {
            Result outcome = Result.Success;
            string message = null;
            long code = 0;
            byte[] body = null;
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    body = await File.ReadAllBytesAsync(new Uri(url).LocalPath, cancel.Token);
                    code = 200;
                }
                else
                {
                    if (timeout > 0)
                    {
                        cancel.CancelAfter(timeout * 1000);
                    }
                    using (var response = await client.SendAsync(BuildMessage(), cancel.Token))
                    {
                        code = (long)response.StatusCode;
                        body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        foreach (var header in response.Headers)
                        {
                            headers[header.Key] = string.Join(", ", header.Value);
                        }
                        foreach (var header in response.Content.Headers)
                        {
                            headers[header.Key] = string.Join(", ", header.Value);
                        }
                        if (code >= 400)
                        {
                            outcome = Result.ProtocolError;
                            message = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                outcome = Result.ConnectionError;
                message = aborted ? "Request aborted" : "Request timeout";
            }
            catch (Exception e)
            {
                outcome = Result.ConnectionError;
                message = e is HttpRequestException || e is IOException ? "Cannot connect to destination host" : "Malformed URL";
            }
            EngineLoop.Post(() =>
            {
                if (outcome == Result.Success || outcome == Result.ProtocolError)
                {
                    string failure = downloadHandler?.Receive(body, outcome == Result.Success);
                    if (failure != null)
                    {
                        outcome = Result.DataProcessingError;
                        message = failure;
                    }
                }
                responseCode = code;
                responseHeaders = headers;
                error = message;
                result = outcome;
                operation.MarkDone();
            });
        }

        HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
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

        public void Abort()
        {
            if (operation != null && !isDone)
            {
                aborted = true;
                cancel.Cancel();
            }
        }

        public void Dispose()
        {
            Abort();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }
}
