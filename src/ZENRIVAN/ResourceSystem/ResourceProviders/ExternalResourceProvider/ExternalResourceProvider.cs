/*
 * Loads contents kept outside the build and holds the state its requests read back: the file
 * loader, the file cache with its file-info provider, one creator per resource type and an
 * in-memory store of created objects. LoadExternal builds an ExternalResourceRequest that reaches
 * into this provider for all of these. Once ResourceSystem.Bind has called Initialize, requests
 * are queued there; before that they run on the caller's stack. The creator and memory
 * dictionaries each have their own lock, so they can be reached from more than one thread.
 */
using System;
using System.Collections.Generic;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider.Infrastructure;

namespace ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider
{
    /// <summary>
    /// Loads resources that live outside the build: a content is read from the file cache when
    /// its version is there, otherwise downloaded into the cache first, and then turned into an
    /// object by the creator set for the resource type.
    /// </summary>
    public class ExternalResourceProvider : IResourceProvider
    {
        /// <summary>
        /// Lookup uses typeof(TResourceType) as the exact key, so a creator set for a base type is
        /// not found for a derived one.
        /// </summary>
        private readonly Dictionary<Type, IResourceCreator> _resourceCreators = new Dictionary<Type, IResourceCreator>();
        /// <summary>
        /// Objects made by Memory-mode loads, keyed by type, path and hash; nothing removes entries
        /// except ClearMemoryCache.
        /// </summary>
        private readonly Dictionary<string, object> _memoryCache = new Dictionary<string, object>();

        public ExternalResourceProvider(IFileLoader fileLoader, IFileCache fileCache, IFileCacheFileInfoProvider fileCacheFileInfoProvider)
        {
            if (fileLoader == null)
                throw new ArgumentNullException("fileLoader");
            if (fileCache == null)
                throw new ArgumentNullException("fileCache");
            if (fileCacheFileInfoProvider == null)
                throw new ArgumentNullException("fileCacheFileInfoProvider");

            FileLoader = fileLoader;
            FileCache = fileCache;
            FileCacheFileInfoProvider = fileCacheFileInfoProvider;
        }

        public IFileLoader FileLoader { get; private set; }
        public IFileCache FileCache { get; private set; }
        public IFileCacheFileInfoProvider FileCacheFileInfoProvider { get; private set; }
        public ResourceSystem ResourceSystem { get; private set; }

        /// <summary>
        /// Called from ResourceSystem.Bind; from then on LoadExternal queues requests instead of
        /// running them inline.
        /// </summary>
        public void Initialize(ResourceSystem resourceSystem)
        {
            ResourceSystem = resourceSystem;
        }

        /// <summary>
        /// Setting a creator for a type that already has one replaces it.
        /// </summary>
        public void SetResourceCreator<TResourceType>(IResourceCreator resourceCreator)
        {
            if (resourceCreator == null)
                throw new ArgumentNullException("resourceCreator");

            lock (_resourceCreators)
                _resourceCreators[typeof(TResourceType)] = resourceCreator;
        }

        /// <summary>
        /// Gives null when no creator is set; the request turns that into a failure when it reaches
        /// the create step.
        /// </summary>
        public IResourceCreator GetResourceCreator<TResourceType>()
        {
            IResourceCreator resourceCreator;
            lock (_resourceCreators)
                _resourceCreators.TryGetValue(typeof(TResourceType), out resourceCreator);
            return resourceCreator;
        }

        /// <summary>
        /// Looks only at the file cache for the content's current file info, so a Memory-mode
        /// object can still be served while this returns false.
        /// </summary>
        public bool IsInCache(LoadableContent content)
        {
            return FileCache.Contains(FileCacheFileInfoProvider.GetFileInfo(content));
        }

        /// <summary>
        /// Queues the load in the bound ResourceSystem, or runs it at once when the provider is not
        /// bound. The response comes once, unless the request is canceled.
        /// </summary>
        public ExternalResourceRequest<TContentType, TResourceType> LoadExternal<TContentType, TResourceType>(
            TContentType content,
            OnResponse<TResourceType> onResponse,
            OnProgress onProgress = null,
            RequestPriority priority = RequestPriority.Primary,
            LoadMode loadMode = LoadMode.Normal)
            where TContentType : LoadableContent
        {
            if (content == null)
                throw new ArgumentNullException("content");

            var request = new ExternalResourceRequest<TContentType, TResourceType>(this, content, onResponse, onProgress, priority, loadMode);
            // Unbound, ProcessRequest runs here, so the response can arrive before this method
            // returns the request.
            if (ResourceSystem != null)
                ResourceSystem.AddRequest(request);
            else
                request.ProcessRequest();
            return request;
        }

        /// <summary>
        /// Drops the resources kept by Memory-mode loads.
        /// </summary>
        public void ClearMemoryCache()
        {
            lock (_memoryCache)
                _memoryCache.Clear();
        }

        /// <summary>
        /// A stored null fails the is check and counts as a miss.
        /// </summary>
        internal bool TryGetFromMemory<TResourceType>(FileInfo fileInfo, out TResourceType resource)
        {
            object value;
            lock (_memoryCache)
            {
                if (_memoryCache.TryGetValue(GetMemoryKey<TResourceType>(fileInfo), out value) && value is TResourceType)
                {
                    resource = (TResourceType) value;
                    return true;
                }
            }

            resource = default(TResourceType);
            return false;
        }

        internal void PutToMemory<TResourceType>(FileInfo fileInfo, TResourceType resource)
        {
            lock (_memoryCache)
                _memoryCache[GetMemoryKey<TResourceType>(fileInfo)] = resource;
        }

        private static string GetMemoryKey<TResourceType>(FileInfo fileInfo)
        {
            // For a string resource at a/b.txt with hash 3f the key is "System.String|a/b.txt|3f",
            // so a new hash makes a new entry and the old one stays until cleared.
            return string.Format("{0}|{1}|{2}", typeof(TResourceType).FullName, fileInfo.Path, fileInfo.HashCode);
        }
    }
}
