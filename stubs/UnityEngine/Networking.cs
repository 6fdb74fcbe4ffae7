// Stand-in for UnityEngine.Networking: UnityWebRequest does real HTTP (HttpClient) to the address it is given.
// The request is made when it is sent; the operation is done at once and a coroutine that yields it goes on
// in the next frame.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Handlers hold raw byte arrays that SendWebRequest copies into and out of an HttpClient
    /// request, and it then sets responseCode, result and error on the request.
    /// </summary>
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public string contentType;
        public byte[] data { get { return payload; } }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received = new byte[0];
        public byte[] data { get { return received; } }
        public string text { get { return Encoding.UTF8.GetString(received); } }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url;
        public string method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        /// <summary>
        /// This field is never read, so the shared client's fixed 10-second timeout applies,
        /// whereas in Unity it sets the request's timeout in seconds.
        /// </summary>
        public int timeout;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        readonly System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Post(string url, string data)
        {
            return new UnityWebRequest(url, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(data ?? "")));
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url);
                if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.payload ?? new byte[0]);
                foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = client.Send(message))
                {
                    responseCode = (long)response.StatusCode;
                    byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
                    downloadHandler.received = body;
                    if (response.IsSuccessStatusCode) result = Result.Success;
                    else { result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase; }
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            isDone = true;
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true, progress = 1 };
        }

        /// <summary>
        /// Empty here; in Unity, Abort stops a request in progress.
        /// </summary>
        public void Abort() { }
        public void Dispose() { }
    }
}
