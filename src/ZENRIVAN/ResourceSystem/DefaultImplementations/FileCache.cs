/*
 * Keeps an index of files stored under a cache folder, keyed by a logical path, with each file's
 * hash code and optional MD5 encoded in its file name. The constructor picks the access mode by
 * trying to create and delete a test file. Initialize then rebuilds the index, either by scanning
 * the folder or, for Android streaming assets, by reading entries of the archive. Add moves a file
 * into place, records it and passes it to ConverterController. Load keeps a ConverterController
 * restore operation open while a WWW request reads the file in a coroutine, then hands the result
 * to LoadData or LoadBundle.
 */
using ZENRIVAN.Common.Unity;
using ZENRIVAN.Common.Utils;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.Infrastructure;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ZENRIVAN.ResourceSystem.DefaultImplementations
{
    public class FileCache : IFileCache
	{
		/// <summary>
		/// Name markers: new files use ".hashCode=", while "_hashCode=" is only recognised when
		/// reading names already on disk.
		/// </summary>
		private const string MD5Delimiter = "_md5=";
		private static readonly string HashCodeDelimiter = string.Format(".{0}=", "hashCode");
		private static readonly string OldHashCodeDelimiter = string.Format("_{0}=", "hashCode");

		private readonly DirectoryInfo _cacheDirectory;
		private readonly ThreadPriority _threadPriority;
		/// <summary>
		/// Maps the logical FileInfo.Path to its on-disk entry; Initialize fills it and Add
		/// overwrites entries.
		/// </summary>
		private readonly Dictionary<string, CacheInfo> _cachedFiles;
		private readonly string _streamingAssetsPath;
		/// <summary>
		/// True when the cache folder lies under the streaming assets path, compared
		/// case-insensitively after turning "/" into "\".
		/// </summary>
		private readonly bool _isStreamingAssetsFolder;

		public FileCache(string cacheFolder, ThreadPriority threadPriority = ThreadPriority.Normal, FileCacheMode cacheMode = FileCacheMode.Automatic)
		{
			_cacheDirectory = new DirectoryInfo(cacheFolder);
			_cachedFiles = new Dictionary<string, CacheInfo>();
			_threadPriority = threadPriority;

			_streamingAssetsPath = Application.streamingAssetsPath;
			_isStreamingAssetsFolder = cacheFolder.Replace("/", "\\").ToLower().StartsWith(_streamingAssetsPath.Replace("/", "\\").ToLower());

			ConverterController = new FileCacheConverterController();

			// On Android a streaming-assets cache folder is kept as given, because
			// InitializeAndroidStreamingAssetsCacheFolder treats that path as a "jar:file:/"
			// location inside an archive rather than a folder DirectoryInfo can resolve.
			if (Application.platform == RuntimePlatform.Android && _isStreamingAssetsFolder)
				CacheFolder = string.Format("{0}{1}", cacheFolder, Path.DirectorySeparatorChar);
			else
				CacheFolder = string.Format("{0}{1}", _cacheDirectory.FullName, Path.DirectorySeparatorChar);

			CacheMode = cacheMode;

			// ReadOnly skips the write probe. If the probe fails, a requested ReadWrite throws and
			// Automatic falls back to ReadOnly, so Automatic never remains after construction.
			if (cacheMode == FileCacheMode.Automatic || cacheMode == FileCacheMode.ReadWrite)
			{
				try
				{
					if (!_cacheDirectory.Exists)
						_cacheDirectory.Create();

					// Creating and deleting a throwaway file proves the folder is writable.
					var tstFilePath = Path.Combine(CacheFolder, "tst.txt");
					File.Create(tstFilePath).Close();
					File.Delete(tstFilePath);
					CacheMode = FileCacheMode.ReadWrite;
				}
				catch
				{
					if (CacheMode == FileCacheMode.ReadWrite)
						throw new Exception(string.Format("File cache directory: '{0}' in ReadOnly mode", CacheFolder));
					else
						CacheMode = FileCacheMode.ReadOnly;
				}
			}
		}

        /// <summary>
        /// Always ends with a directory separator, so when GetCacheInfo strips it from a full path,
        /// the logical path has no leading separator.
        /// </summary>
        public string CacheFolder
        {
            get;
            private set;
        }

		public FileCacheConverterController ConverterController
		{
			get;
			private set;
		}

		public FileCacheMode CacheMode
		{
			get;
			private set;
		}

		public virtual void Initialize(bool checkHashes = true)
		{
			_cachedFiles.Clear();

			// Hashes are never checked for a folder under streaming assets.
			checkHashes &= !_isStreamingAssetsFolder;
			if (Application.platform == RuntimePlatform.Android && _isStreamingAssetsFolder)
				InitializeAndroidStreamingAssetsCacheFolder();
			else
				InitializeCacheFolder(checkHashes);
		}

		/// <summary>
		/// Returns the full folder path without a trailing separator, which need not match
		/// CacheFolder.
		/// </summary>
		public virtual string GetCacheFolder()
		{
			return _cacheDirectory.FullName;
		}

        /// <summary>
        /// True only for a known path whose cached hash equals the requested one; an empty
        /// requested hash accepts any version. Example: cached "12", request "" gives true, and
        /// request "13" gives false.
        /// </summary>
        public virtual bool Contains(Common.FileInfo fileInfo)
		{
			CacheInfo cachePathInfo;
			if (!_cachedFiles.TryGetValue(fileInfo.Path, out cachePathInfo))
				return false;

			bool isSameFileVersion = string.IsNullOrEmpty(fileInfo.HashCode) || cachePathInfo.HashCode == fileInfo.HashCode;

			return isSameFileVersion;
		}

        /// <summary>
        /// Throws in ReadOnly mode and does nothing if the same version is already cached.
        /// Otherwise it deletes the old version's file, moves the source into place and replaces
        /// the index entry.
        /// </summary>
        public virtual void Add(string sourcePath, Common.FileInfo fileInfo)
		{
			if (CacheMode == FileCacheMode.ReadOnly)
				throw new Exception(string.Format("File cache '{0}' in ReadOnly mode", CacheFolder));

			if (Contains(fileInfo))
				return;

			if (_cachedFiles.ContainsKey(fileInfo.Path))
			{
				// Version is not the same
				// delete old and add new version
				var oldCacheInfo = _cachedFiles[fileInfo.Path];
				File.Delete(oldCacheInfo.Path);
			}

			var cachePath = GetCachePath(fileInfo);

			// When the source is already at the cache path, the file is not moved.
			if(sourcePath != cachePath)
			{
				var directory = Path.GetDirectoryName(cachePath);
				if (!Directory.Exists(directory))
					Directory.CreateDirectory(directory);

				// File.Move fails if the destination exists, so any leftover file at that name is
				// removed first.
				File.Delete(cachePath);
				File.Move(sourcePath, cachePath);
			}

			var cacheInfo = new CacheInfo(cachePath, fileInfo);
			_cachedFiles[fileInfo.Path] = cacheInfo;

			// The file is converted only after it has been indexed, so what stays on disk is the
			// converted form.
			ConverterController.ConvertFile(fileInfo.Path, cachePath);
		}

		/// <summary>
		/// Forwards Load's error, or the downloaded bytes, to the caller.
		/// </summary>
		public virtual void LoadData(Common.FileInfo fileInfo, OnProgress onProgress, OnResponse<byte[]> onResponse)
		{
			Load(fileInfo, onProgress, response =>
			{
				if (response.HasErrors)
				{
					onResponse.Call(response.Error);
					return;
				}

				var www = response.Object;

				// Fill result bytes
				onResponse.Call(www.bytes);
			});
		}

		/// <summary>
		/// Same as LoadData but hands over the WWW request's asset bundle.
		/// </summary>
		public virtual void LoadBundle(Common.FileInfo fileInfo, OnProgress onProgress, OnResponse<AssetBundle> onResponse)
		{
			Load(fileInfo, onProgress, response =>
			{
				if (response.HasErrors)
				{
					onResponse.Call(response.Error);
					return;
				}

				var www = response.Object;

				onResponse.Call(www.assetBundle);
			});
		}

		/// <summary>
		/// The returned object's Path is the on-disk cache path, not the logical path; null means
		/// the logical path is not indexed.
		/// </summary>
		public virtual Common.FileInfo GetCachedVersion(Common.FileInfo fileInfo)
		{
			CacheInfo cachedVersion = null;
			if (!_cachedFiles.TryGetValue(fileInfo.Path, out cachedVersion))
				return null;

			return cachedVersion;
		}

		/// <summary>
		/// A missing folder leaves the index empty; otherwise every file in all subfolders except
		/// ".meta" files is offered to the index.
		/// </summary>
		private void InitializeCacheFolder(bool checkHashes = true)
		{
			if (!_cacheDirectory.Exists)
			{
				return;
			}


			System.IO.FileInfo[] files = _cacheDirectory.GetFiles("*", SearchOption.AllDirectories);
			for (int i = 0; i < files.Length; i++)
			{
				System.IO.FileInfo file = files[i];
				if (file.Extension == ".meta")
				{
					continue;
				}
				var fileCachedPath = file.FullName;
				AddFileToCacheIndex(fileCachedPath, checkHashes);
			}
		}

		/// <summary>
		/// Reads the archive's entries and indexes files under the cache folder's entry prefix; any
		/// failure is logged and leaves whatever was indexed so far.
		/// </summary>
		private void InitializeAndroidStreamingAssetsCacheFolder()
		{
			try
			{
				// The cache folder relative to the streaming assets path, for example "Bundles/"
				// when CacheFolder is the streaming path plus "/Bundles/".
				var zipEntryCachePath = CacheFolder.Replace(_streamingAssetsPath + Path.DirectorySeparatorChar, string.Empty);
				var androidZipEntry = _streamingAssetsPath.Substring(_streamingAssetsPath.LastIndexOf("/") + 1);
				if (!androidZipEntry.EndsWith(Path.DirectorySeparatorChar.ToString()))
					androidZipEntry += Path.DirectorySeparatorChar;

				// For a path ending "x.apk!/assets", the entry prefix becomes "assets/" and the
				// archive path is everything before "!/assets", with "jar:file:/" then removed.
				var archivePath = _streamingAssetsPath.Substring(0, _streamingAssetsPath.LastIndexOf("/") - 1);
				archivePath = archivePath.Replace("jar:file:/", string.Empty);

				var zipEntryPath = Path.Combine(androidZipEntry, zipEntryCachePath);
				if (!zipEntryPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
					zipEntryPath += Path.DirectorySeparatorChar;

				var androidReader = new ZipHeaderReader(archivePath);
				var androidEntries = androidReader.Entries;

				for (int i = 0, count = androidEntries.Count; i < count; i++)
				{
					var entry = androidEntries[i];

					if (!entry.IsFile)
						continue;
                    
					var entryPath = entry.Name;
					if (!entryPath.StartsWith(zipEntryPath))
						continue;
                                        
					// Rebuilds the name under CacheFolder so GetCacheInfo can strip CacheFolder
					// just as it does for real files.
					var relativeCachePath = Path.Combine(CacheFolder, entryPath.Replace(zipEntryPath, string.Empty));
					AddFileToCacheIndex(relativeCachePath, false);
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(string.Format("File chache initialization from streaming assets folder failed: {0}", ex.Message));
				Debug.LogException(ex);
			}
		}

		/// <summary>
		/// Names without a hash marker are ignored. An MD5 mismatch deletes the file and is logged.
		/// A second file with the same logical path makes Dictionary.Add throw, so only the first
		/// is kept and the exception is logged.
		/// </summary>
		private void AddFileToCacheIndex(string filePath, bool checkHashes)
		{
			try
			{
				var cacheInfo = GetCacheInfo(filePath);
				if (cacheInfo == null)
					return;

				if (checkHashes && !string.IsNullOrEmpty(cacheInfo.MD5))
				{
					var isCorrectMd5 = CheckMD5(cacheInfo);
					if (!isCorrectMd5)
					{
						File.Delete(filePath);
						throw new Exception(string.Format("File '{0}' has incorrect MD5-hash. File deleted.", cacheInfo.Path));
					}
				}

				_cachedFiles.Add(cacheInfo.FileInfoPath, cacheInfo);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		/// <summary>
		/// An unknown path makes the indexer throw; the catch passes that exception to onResponse
		/// and rethrows. The restore operation spans the whole WWW read and is disposed only in the
		/// completion callback.
		/// </summary>
		private void Load(Common.FileInfo fileInfo, OnProgress onProgress, OnResponse<WWW> onResponse)
		{
			try
			{
				var cacheInfo = _cachedFiles[fileInfo.Path];
				if (!Contains(fileInfo))
				{
					var exceptionMessage = string.Format("File cache doesn't contains file '{0}' with version code '{1}'", fileInfo.Path, fileInfo.HashCode);
					onResponse.Call(new Exception(exceptionMessage));
					return;
				}

				onProgress.Invoke(0);
				var cachePath = cacheInfo.Path;
				var restoreOperation = ConverterController.StartRestoreFile(cacheInfo.FileInfoPath, cachePath);
				SingletonBehavior<CoroutineManager>.Instance.StartCoroutineInMainThread(LoadDataCoroutine(cachePath, onProgress, www =>
				{
					restoreOperation.Dispose(); // Restore File

					if (www == null)
					{
						var message = string.Format("{0} internal error while loading file '{1}'", GetType().Name, cachePath);
						onResponse.Call(new Exception(message));
					}
					else if (www.error != null)
					{
						onResponse.Call(new Exception(www.error));
					}
					else
					{
						onResponse.Call(www);
					}
				}));
			}
			catch (Exception ex)
			{
				onResponse.Call(ex);
				throw;
			}
		}

		/// <summary>
		/// Reports progress once per frame until the request is done. The WWW is disposed right
		/// after onComplete, so callbacks must take bytes or the asset bundle inside that call.
		/// </summary>
		private IEnumerator LoadDataCoroutine(string cachePath, OnProgress onProgress, Action<WWW> onComplete)
		{
			string cachePathForWWW = GetCachePathForWWW(cachePath);

			using (var wwwFileRequest = new WWW(cachePathForWWW))
			{
				wwwFileRequest.threadPriority = _threadPriority;

				while (!wwwFileRequest.isDone)
				{
					onProgress.Invoke(wwwFileRequest.progress);
					yield return null;
				}

				if (!string.IsNullOrEmpty(wwwFileRequest.error))
					onProgress.Invoke(1);

				onComplete.Invoke(wwwFileRequest);
			}
		}

		private string GetCachePath(Common.FileInfo fileInfo)
		{
			// Example: path "a/b", hash "12", MD5 "ff" gives "a/b.hashCode=12_md5=ff". The MD5
			// part is left out when it is empty.
			var path = string.Format("{0}{1}{2}", fileInfo.Path, HashCodeDelimiter, fileInfo.HashCode);
			if (!string.IsNullOrEmpty(fileInfo.MD5))
				path = string.Format("{0}{1}{2}", path, MD5Delimiter, fileInfo.MD5);

			return Path.Combine(CacheFolder, path);
		}

		/// <summary>
		/// Splits a cache file name at the first hash marker. Example: with CacheFolder "/c/",
		/// "/c/a/b.hashCode=12_md5=ff" gives logical path "a/b", hash "12" and MD5 "ff", while
		/// "/c/a/b_hashCode=12" gives "a/b", "12" and no MD5.
		/// </summary>
		private CacheInfo GetCacheInfo(string path)
		{
		    string delimiter = HashCodeDelimiter;

            var hashCodeDelimiterIndex = path.IndexOf(HashCodeDelimiter);
			if(hashCodeDelimiterIndex == -1)
			{
				// old cache
                delimiter = OldHashCodeDelimiter;
                hashCodeDelimiterIndex = path.IndexOf(OldHashCodeDelimiter);
			}

			if (hashCodeDelimiterIndex == -1)
				return null;

			string hashCodeString,
				   md5String;

			var fileInfoPath = path.Substring(0, hashCodeDelimiterIndex);
			// Removes every occurrence of CacheFolder, leaving the logical path relative to it.
			fileInfoPath = fileInfoPath.Replace(CacheFolder, string.Empty);

			var hashInfo = path.Substring(hashCodeDelimiterIndex + delimiter.Length);

			int md5DelimiterIndex = hashInfo.IndexOf(MD5Delimiter);
			if(md5DelimiterIndex != -1)
			{
				hashCodeString = hashInfo.Substring(0, md5DelimiterIndex);
				md5String = hashInfo.Substring(md5DelimiterIndex + MD5Delimiter.Length);
			}
			else
			{
				// With no MD5 part in the name, the file was added without an MD5, which mirrors
				// how GetCachePath leaves it out, so it has none to check.
				hashCodeString = hashInfo;
				md5String = null;
			}

			return new CacheInfo(path, fileInfoPath, hashCodeString, md5String);
		}

		/// <summary>
		/// <para>Creates a correct url to the file path. Used only when the file needs to be loaded from a WWW instance.</para>
		/// </summary>
		/// <example>
		/// @"file://C:\Users\Anon\Documents\SampleFile.txt"
		/// @"file:///~/Users/Anon/Documents/SampleFile.txt"
		/// </example>
		/// <param name="cachePath">File path</param>
		private string GetCachePathForWWW(string cachePath)
		{
			var path = cachePath.Replace('/', Path.DirectorySeparatorChar);
			path = path.Replace('\\', Path.DirectorySeparatorChar);

			if (!path.Contains("file://"))
				path = string.Format("file://{0}", cachePath);

			return path;
		}

		/// <summary>
		/// Path from the base class holds the on-disk cache path, and FileInfoPath holds the
		/// logical key used in the index.
		/// </summary>
		private class CacheInfo : Common.FileInfo
		{
			public CacheInfo(string cachePath, string fileInfoPath, string hashCode, string md5)
				: base(cachePath, hashCode, md5)
			{
				FileInfoPath = fileInfoPath;
			}

			public CacheInfo(string cachePath, Common.FileInfo fileInfo)
				: base(cachePath, fileInfo.HashCode, fileInfo.MD5)
			{
				FileInfoPath = fileInfo.Path;
			}

            #region API
            public string FileInfoPath
			{
                get; private set;
            }
			#endregion
		}

		/// <summary>
		/// Restores the file if needed while the operation is open; a required restore that fails
		/// counts as a mismatch. Otherwise the stored MD5 is compared with the one computed from
		/// the file, using an ordinal, case-sensitive match.
		/// </summary>
		private bool CheckMD5(CacheInfo cacheInfo)
		{
			using (var restoreOperation = ConverterController.StartRestoreFile(cacheInfo.FileInfoPath, cacheInfo.Path))
			{
				if (restoreOperation.RestoreRequired && !restoreOperation.Success)
					return false;

				var actualMD5 = MD5.CalculateFileMD5(cacheInfo.Path);
				return cacheInfo.MD5.Equals(actualMD5);
			}
		}

		public enum FileCacheMode
		{
			ReadOnly = 0,
			ReadWrite = 1,
			Automatic = 2,
		}
	}
}
