/*
 * Runs one external load as a chain of callbacks: ProcessRequest resolves the file info, answers a
 * Memory-mode hit at once, else reads from the file cache, else downloads to a temp file, adds it
 * to the cache and reads it back. The bytes go to Create, which builds the resource through the
 * provider's creator and may store it in memory. Each path ends in Complete or Fail, and those
 * call the response only when Finish accepts, so a canceled request stays silent.
 */
using System;
using System.IO;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using FileInfo = ZENRIVAN.ResourceSystem.Common.FileInfo;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider
{
    /// <summary>
    /// One external load: memory (in Memory mode), then the file cache, then a download into the
    /// cache; the bytes go through the creator bound to the resource type.
    /// </summary>
    public class ExternalResourceRequest<TContentType, TResourceType> : ResourceRequest
        where TContentType : LoadableContent
    {
        private readonly ExternalResourceProvider _provider;

        public ExternalResourceRequest(ExternalResourceProvider provider, TContentType content, OnResponse<TResourceType> response,
            OnProgress onProgress, RequestPriority priority, LoadMode loadMode)
            : base(onProgress, priority, loadMode)
        {
            _provider = provider;
            Content = content;
            Response = response;
        }

        public TContentType Content { get; private set; }
        public OnResponse<TResourceType> Response { get; private set; }
        public TResourceType Resource { get; private set; }

        public override void ProcessRequest()
        {
            // IsFinished covers a request canceled before it started; IsInProgress blocks a second
            // start.
            if (IsFinished || IsInProgress)
                return;

            IsInProgress = true;

            FileInfo fileInfo;
            try
            {
                fileInfo = _provider.FileCacheFileInfoProvider.GetFileInfo(Content);
            }
            catch (Exception exception)
            {
                Fail(exception);
                return;
            }

            TResourceType resource;
            // Memory is used only with a non-empty hash, since the key would otherwise not tell
            // two versions of one path apart.
            if (LoadMode == LoadMode.Memory && !string.IsNullOrEmpty(fileInfo.HashCode) && _provider.TryGetFromMemory(fileInfo, out resource))
            {
                Complete(resource);
                return;
            }

            if (_provider.FileCache.Contains(fileInfo))
            {
                LoadFromCache(fileInfo);
                return;
            }

            // A content with no url fails here instead of passing an empty url to the file loader.
            if (string.IsNullOrEmpty(Content.DownloadUrl))
            {
                Fail(new Exception(string.Format("{0} is not in the file cache and has no download url", Content)));
                return;
            }

            Download(fileInfo);
        }

        private void Download(FileInfo fileInfo)
        {
            // A fresh file name per download, so two requests for the same content never write the
            // same temp path.
            var downloadPath = Path.Combine(Path.GetTempPath(), "ResourceSystem", Guid.NewGuid().ToString("N"));
            // The download counts as the first half of progress: a loader progress of 0.6 is
            // reported as 0.3.
            _provider.FileLoader.LoadFile(Content.DownloadUrl, downloadPath, progress => ReportProgress(progress * 0.5f), response =>
            {
                // Canceled while downloading: the temp file is removed and no response is given.
                if (IsFinished)
                {
                    File.Delete(downloadPath);
                    return;
                }

                if (response.HasErrors)
                {
                    Fail(response.Error);
                    return;
                }

                try
                {
                    // If the cache refuses the file, the temp file is deleted before the request
                    // fails.
                    _provider.FileCache.Add(downloadPath, fileInfo);
                }
                catch (Exception exception)
                {
                    File.Delete(downloadPath);
                    Fail(exception);
                    return;
                }

                LoadFromCache(fileInfo);
            });
        }

        private void LoadFromCache(FileInfo fileInfo)
        {
            try
            {
                _provider.FileCache.LoadData(fileInfo, progress => ReportProgress(progress), response =>
                {
                    if (response.HasErrors)
                    {
                        Fail(response.Error);
                        return;
                    }

                    // Create runs inside the cache callback and catches creator exceptions itself.
                    Create(fileInfo, response.Object);
                });
            }
            catch (Exception exception)
            {
                // The cache has already answered through the callback before rethrowing.
                if (!IsFinished)
                    Fail(exception);
            }
        }

        private void Create(FileInfo fileInfo, byte[] data)
        {
            var resourceCreator = _provider.GetResourceCreator<TResourceType>();
            if (resourceCreator == null)
            {
                Fail(new Exception(string.Format("No resource creator is set for '{0}'", typeof(TResourceType).Name)));
                return;
            }

            TResourceType resource;
            try
            {
                var created = resourceCreator.Create(data);
                // A null result fails here too, since null is not TResourceType; the message names
                // the creator, what it made and the content.
                if (!(created is TResourceType))
                    throw new InvalidCastException(string.Format("{0} made '{1}' instead of '{2}' from {3}",
                        resourceCreator.GetType().Name, created == null ? "null" : created.GetType().Name, typeof(TResourceType).Name, Content));
                resource = (TResourceType) created;
            }
            catch (Exception exception)
            {
                Fail(exception);
                return;
            }

            // Stored before Complete, so a load of the same content started from the response
            // already finds it.
            if (LoadMode == LoadMode.Memory && !string.IsNullOrEmpty(fileInfo.HashCode))
                _provider.PutToMemory(fileInfo, resource);

            Complete(resource);
        }

        private void Complete(TResourceType resource)
        {
            Resource = resource;
            if (Finish(null))
                Response.Call(resource);
        }

        private void Fail(Exception exception)
        {
            if (Finish(exception))
                Response.Call(exception);
        }
    }
}
