/*
 * Presents a read-only cache folder and a writable cache folder as one FileCache. Add and
 * GetCacheFolder use the writable cache. Loads and GetCachedVersion try the writable cache first
 * and fall back to the read-only one, while Contains accepts a hit in either. GetFileCache first
 * tries to open the read folder as a read-write cache, and builds this two-cache wrapper only if
 * that attempt throws.
 */
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using UnityEngine;

namespace ZENRIVAN.ResourceSystem.DefaultImplementations
{
    public class ReadWriteFileCache : FileCache
    {
        public delegate TCacheType InitFileCacheInstance<TCacheType>(string cacheFolder, FileCacheMode cacheMode, ThreadPriority threadPriority) where TCacheType : IFileCache;

        public ReadWriteFileCache(string readCacheFolder, string writeCacheFolder, InitFileCacheInstance<FileCache> initFileCacheInstance, ThreadPriority threadPriority = ThreadPriority.Normal)
          : base(readCacheFolder, ThreadPriority.Normal, FileCacheMode.Automatic)
        {
            this.ReadFileCache = initFileCacheInstance(readCacheFolder, FileCacheMode.ReadOnly, threadPriority);
            this.WriteFileCache = initFileCacheInstance(writeCacheFolder, FileCacheMode.ReadWrite, threadPriority);
        }

        public FileCache ReadFileCache { get; private set; }
        public FileCache WriteFileCache { get; private set; }

        public static FileCache GetFileCache(string readCacheFolder, string writeCacheFolder, InitFileCacheInstance<FileCache> initFileCacheInstance, ThreadPriority threadPriority = ThreadPriority.Normal)
        {
            try
            {
                return initFileCacheInstance(readCacheFolder, FileCacheMode.ReadWrite, threadPriority);
            }
            catch
            {
                return new ReadWriteFileCache(readCacheFolder, writeCacheFolder, initFileCacheInstance, threadPriority);
            }
        }

        public override void Initialize(bool checkHashes = true)
        {
            // The read cache is initialized before the write cache.
            ReadFileCache.Initialize(checkHashes);
            WriteFileCache.Initialize(checkHashes);
        }

        public override string GetCacheFolder()
        {
            return WriteFileCache.GetCacheFolder();
        }

        public override bool Contains(FileInfo fileInfo)
        {
            return ReadFileCache.Contains(fileInfo) || WriteFileCache.Contains(fileInfo);
        }

        public override void Add(string sourcePath, FileInfo fileInfo)
        {
            WriteFileCache.Add(sourcePath, fileInfo);
        }

        public override void LoadData(FileInfo fileInfo, OnProgress onProgress, OnResponse<byte[]> onResponse)
        {
            // Checking the writable cache first gives a copy stored through Add precedence over
            // the read-only one.
            var fileCache = this.WriteFileCache.Contains(fileInfo) ? this.WriteFileCache : this.ReadFileCache;
            fileCache.LoadData(fileInfo, onProgress, onResponse);
        }

        public override void LoadBundle(FileInfo fileInfo, OnProgress onProgress, OnResponse<AssetBundle> onResponse)
        {
            var fileCache = this.WriteFileCache.Contains(fileInfo) ? this.WriteFileCache : this.ReadFileCache;
            fileCache.LoadBundle(fileInfo, onProgress, onResponse);
        }

        public override FileInfo GetCachedVersion(FileInfo fileInfo)
        {
            // The fallback relies on GetCachedVersion returning null when the writable cache has
            // no version.
            return this.WriteFileCache.GetCachedVersion(fileInfo) ?? this.ReadFileCache.GetCachedVersion(fileInfo);
        }
    }
}
