// Stand-in for the game engine's UnityEngine.Networking.UnityWebRequest over System.Net.Http: the request runs on a
// worker task and the operation completes on the player loop's frame after it ends (no registry serves the engine).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private Task _task;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return _task != null && _task.IsCompleted; } }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            _task = Task.Run(async () =>
            {
                try
                {
                    using (var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : System.Threading.Timeout.InfiniteTimeSpan))
                    using (var message = new HttpRequestMessage(new HttpMethod(method), url))
                    using (var response = await Client.SendAsync(message, cts.Token))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler.Data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                downloadHandler.isDone = true;
            });
            EngineLoop.Track(op, () => _task.IsCompleted);
            return op;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the request's native
        /// resources and aborts it if it is still running.
        /// </summary>
        public void Dispose() { }
    }
}
