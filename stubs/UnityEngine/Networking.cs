// Stand-in for the Unity engine: UnityWebRequest over real HTTP (HttpClient). SendWebRequest starts
// the request; its operation is done, on a later frame, once the answer or the failure is in.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// Requests here give up after a fixed 30 seconds and report a ConnectionError. Unity's
        /// timeout defaults to 0, which means no limit.
        /// </summary>
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly System.Collections.Generic.Dictionary<string, string> _headers = new System.Collections.Generic.Dictionary<string, string>();
        Task _task;

        public UnityWebRequest(string url) : this(url, "GET") { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; }

        public string method { get; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; }

        public Result result { get; private set; } = Result.InProgress;

        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) => _headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            _task = Send();
            Player.StartCoroutine(AssetBundle.Loader.Instance, Wait(operation));
            return operation;
        }

        System.Collections.IEnumerator Wait(AsyncOperation operation)
        {
            while (!_task.IsCompleted)
                yield return null;
            operation.Complete();
        }

        async Task Send()
        {
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                }
                foreach (var header in _headers)
                {
                    if (message.Content != null && header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        message.Content.Headers.Remove("Content-Type");
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    else
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using HttpResponseMessage response = await Client.SendAsync(message).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (downloadHandler != null)
                    downloadHandler.data = body;
                if (response.IsSuccessStatusCode)
                    result = Result.Success;
                else
                {
                    result = Result.ProtocolError;
                    error = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                result = Result.ConnectionError;
                error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
            }
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
