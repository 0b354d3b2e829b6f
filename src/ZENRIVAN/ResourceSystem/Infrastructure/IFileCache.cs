/*
 * Declares the disk cache that the resource system reads versioned files from, either as raw bytes
 * or as asset bundles, reporting progress and answering through callbacks.
 */
using ZENRIVAN.ResourceSystem.Common;
using UnityEngine;

namespace ZENRIVAN.ResourceSystem.Infrastructure
{
    /// <summary>
    /// Versioned files on disk, by logical path.
    /// </summary>
    public interface IFileCache
    {
        void Initialize(bool checkHashes = true);
        string GetCacheFolder();
        bool Contains(FileInfo fileInfo);
        void Add(string sourcePath, FileInfo fileInfo);
        void LoadData(FileInfo fileInfo, OnProgress onProgress, OnResponse<byte[]> onResponse);
        void LoadBundle(FileInfo fileInfo, OnProgress onProgress, OnResponse<AssetBundle> onResponse);
    }
}
