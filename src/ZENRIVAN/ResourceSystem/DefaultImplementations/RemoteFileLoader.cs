/*
 * Downloads URLs to local files, limiting how many WebClient downloads run at once and retrying
 * each request a limited number of times. LoadFile queues a request, and LoadNextRequest starts
 * one queued request whenever a slot is free, mapping each client to its request. Each attempt
 * downloads to '<path>.tmp', and only a download that ends with no error, no cancellation and no
 * bytes left is moved to the final path. Failed attempts retry on the same client until attempts
 * run out. Then the temp file is deleted, the slot is freed and the callback receives the
 * exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using ZENRIVAN.Common.Responses;
using ZENRIVAN.Common.Responses.Extensions;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using ExWebClient = ZENRIVAN.Common.Net.ExWebClient;

namespace ZENRIVAN.ResourceSystem.DefaultImplementations
{
    public class RemoteFileLoader : IFileLoader
    {
        /// <summary>
        /// maxAttempts counts every try, including the first.
        /// </summary>
        public RemoteFileLoader(short maxRequestsCount = 10, short maxAttempts = 5, int connectionTimeout = 10000)
        {
            _maxRequestsCount = maxRequestsCount;
            _maxAttempts = maxAttempts;
            _connectionTimeout = connectionTimeout;
            _queue = new Queue<DownloadFileRequest>();
            _activeRequests = new Dictionary<WebClient, DownloadFileRequest>();
        }
        
        public void LoadFile(string url, string path, OnProgress onProgress, Action<SimpleResponse> onResponse)
        {
            Uri uri;
            try
            {
                // An unparsable URL is reported through the callback and is never queued.
                uri = new Uri(url);
            }
            catch (Exception exception)
            {
                onResponse.Call(exception);
                return;
            }

            var request = new DownloadFileRequest(uri, path, onProgress, onResponse, _maxAttempts);
            lock(_lock)
                _queue.Enqueue(request);
            LoadNextRequest();
        }

        private void LoadNextRequest()
        {
            lock(_lock)
            {
                // At most one request starts per call, so the queue drains as later calls from new
                // requests or completions each start one more.
                if (_queue.Count == 0 || _activeRequests.Count >= _maxRequestsCount)
                    return;

                var request = _queue.Dequeue();

                // Each request gets its own client, so the sender in the event handlers identifies
                // the request.
                var webClient = CreateWebClient();
                request.WebClient = webClient;
                _activeRequests.Add(webClient, request);

                DownloadFile(request);
            }
        }

        private void DownloadFile(DownloadFileRequest request)
        {
            // Decremented before each try: with maxAttempts 5, a request gets at most five
            // downloads, and AttemptsLeft is 0 after the fifth.
            request.AttemptsLeft--;
            
            var directoryName = Path.GetDirectoryName(request.LocalTempPath);
            if (!Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);
            
            // Runs asynchronously; the outcome arrives in OnDownloadFileComplete.
            request.WebClient.DownloadFileAsync(request.Uri, request.LocalTempPath);
        }

        private ExWebClient CreateWebClient()
        {
            var webClient = new ExWebClient(false) {Timeout = _connectionTimeout};
            webClient.DownloadProgressChanged += OnProgressChanged;
            webClient.DownloadFileCompleted += OnDownloadFileComplete;

            return webClient;
        }

        private void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            var webClient = (WebClient) sender;
            var request = _activeRequests[webClient];

            // Without a known total size neither the fraction nor the bytes left can be computed.
            if (e.TotalBytesToReceive < 0)
                return;

            // Example: 250 of 1000 bytes reports 0.25.
            request.Progress(e.BytesReceived * 1f / e.TotalBytesToReceive);

            // Read at completion; when the size is unknown it is never set and keeps its default
            // of 0, so the download counts as complete.
            request.BytesLeft = e.TotalBytesToReceive - e.BytesReceived;
        }

        private void OnDownloadFileComplete(object sender, AsyncCompletedEventArgs eventArgs)
        {
            var webClient = (WebClient) sender;
            var request = _activeRequests[webClient];

            Exception exception = eventArgs.Error;

            var success = !eventArgs.Cancelled && eventArgs.Error == null && request.BytesLeft == 0;
            if(success)
            {
                // The slot is freed and the next request started before the move, so a failing
                // move does not hold the slot.
                RemoveActiveRequest(request);
                LoadNextRequest();

                try
                {
                    // File.Delete does not throw when the file is missing; the directory is
                    // recreated in case it has been removed.
                    File.Delete(request.LocalPath);
                    var directoryName = Path.GetDirectoryName(request.LocalPath);
                    if (!Directory.Exists(directoryName))
                        Directory.CreateDirectory(directoryName);
                    
                    File.Move(request.LocalTempPath, request.LocalPath);
                    request.OnResponse.Call();
                    return;
                }
                catch (Exception e)
                {
                    exception = e;
                    // RemoveActiveRequest dropped the mapping and the handlers, so a retry
                    // restores both before DownloadFile runs below.
                    if (request.AttemptsLeft > 0)
                    {
                        lock(_lock)
                            _activeRequests.Add(webClient, request);
                        request.WebClient.DownloadProgressChanged += OnProgressChanged;
                        request.WebClient.DownloadFileCompleted += OnDownloadFileComplete;
                    }
                }
            }

            // On failure the request keeps its slot, and its client is reused for the next
            // attempt.
            if (request.AttemptsLeft > 0)
                DownloadFile(request);
            else
            {
                // exception holds the last error, or null when the final attempt only ended
                // cancelled or short of bytes.
                File.Delete(request.LocalTempPath);
                RemoveActiveRequest(request);
                LoadNextRequest();
                request.OnResponse.Call(exception);
            }
        }

        private void RemoveActiveRequest(DownloadFileRequest request)
        {
            lock(_lock)
            {
                _activeRequests.Remove(request.WebClient);
                // Handlers are detached here; the retry path in OnDownloadFileComplete reattaches
                // them before reusing the client.
                request.WebClient.DownloadProgressChanged -= OnProgressChanged;
                request.WebClient.DownloadFileCompleted -= OnDownloadFileComplete;
            }
        }

        private class DownloadFileRequest
        {
            public DownloadFileRequest(Uri uri, string localPath, OnProgress progress, Action<SimpleResponse> onResponse, short attemptsLeft)
            {
                Uri = uri;
                LocalPath = localPath;
                Progress = progress;
                OnResponse = onResponse;
                AttemptsLeft = attemptsLeft;
            }

            public Uri Uri { get; private set; }
            public string LocalPath { get; private set; }
            public string LocalTempPath => $"{LocalPath}.tmp";
            public OnProgress Progress { get; private set; }
            public Action<SimpleResponse> OnResponse { get; private set; }

            public short AttemptsLeft { get; set; }
            /// <summary>
            /// Stays 0 unless a progress event reports a known total size.
            /// </summary>
            public long BytesLeft { get; set; }
            public ExWebClient WebClient { get; set; }
        }
        
        /// <summary>
        /// Guards the queue and the active-request map across callers and completion callbacks.
        /// </summary>
        private readonly object _lock = new object();
        private readonly short _maxRequestsCount;
        private readonly short _maxAttempts;
        private readonly int _connectionTimeout;
        private readonly Dictionary<WebClient, DownloadFileRequest> _activeRequests;
        private readonly Queue<DownloadFileRequest> _queue;
    }
}
