// Stand-in for the game engine's UnityEngine.WWW: fetches a URL (file:// read from disk, http(s) over
// System.Net.Http) on a worker task; a coroutine polls isDone (no registry serves the engine).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly Task _task;
        private byte[] _bytes;
        private string _error;

        public WWW(string url)
        {
            this.url = url;
            _task = Task.Run(async () =>
            {
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile) _bytes = File.ReadAllBytes(uri.LocalPath);
                    else
                    {
                        using (var response = await Client.GetAsync(uri))
                        {
                            _bytes = await response.Content.ReadAsByteArrayAsync();
                            if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    _error = e.Message;
                }
            });
        }

        public string url { get; private set; }
        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
        public bool isDone { get { return _task.IsCompleted; } }
        /// <summary>
        /// Jumps from 0 to 1 when the task finishes, unlike Unity, which reports partial download
        /// progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? _error : null; } }
        public byte[] bytes { get { return isDone && _bytes != null ? _bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return isDone && _error == null ? new AssetBundle { Bytes = bytes, name = url } : null; } }

        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose aborts an unfinished download and frees
        /// its data.
        /// </summary>
        public void Dispose() { }
    }
}
