/*
 * Binds lower-cased content-type folder names to IFileConverter instances and uses them to convert
 * or restore files. Exact-name lookups go straight to a dictionary. ConvertFile, RestoreFile and
 * RestoreFileOperation instead choose a converter by prefix match over a pattern list that is
 * re-sorted, shortest first, whenever it reports a change. RestoreFileOperation restores a file in
 * place after saving a '.orig' copy, and puts that copy back on Dispose. It therefore belongs in a
 * using block around the work that needs the restored file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENRIVAN.Common.Collections;
using UnityEngine;

namespace ZENRIVAN.ResourceSystem.DefaultImplementations
{
    public class FileCacheConverterController
    {
        public FileCacheConverterController()
        {
            _converterBindings = new Dictionary<string, IFileConverter>();
            _sortedPathPatterns = new ObservableList<string>();
            // The handler re-sorts the pattern list by length whenever the list reports a
            // modification.
            _sortedPathPatterns.ListModified += SortPathPatterns;
        }

        public void SetConvertor(string contentTypeFolder, IFileConverter fileConverter)
        {
            if(string.IsNullOrEmpty(contentTypeFolder))
                throw new ArgumentNullException("contentTypeFolder");
            if(fileConverter == null)
                throw new ArgumentNullException("fileConverter");

            // Keys are lower-cased here and in every lookup, making matching case-insensitive.
            contentTypeFolder = contentTypeFolder.ToLower();
            // Binding the same folder again replaces its converter; the pattern is added to the
            // list only once.
            _converterBindings[contentTypeFolder] = fileConverter;

            if(_sortedPathPatterns.Contains(contentTypeFolder) == false)
                _sortedPathPatterns.Add(contentTypeFolder);
        }

        public IFileConverter GetConverter(string contentTypeFolder)
        {
            if(string.IsNullOrEmpty(contentTypeFolder))
                throw new ArgumentNullException("contentTypeFolder");

            contentTypeFolder = contentTypeFolder.ToLower();
            IFileConverter fileConverter;
            // Yields null when no converter is bound to this folder.
            _converterBindings.TryGetValue(contentTypeFolder, out fileConverter);
            return fileConverter;
        }

        public bool ContainsConverter(string contentTypeFolder)
        {
            if(string.IsNullOrEmpty(contentTypeFolder))
                throw new ArgumentNullException("contentTypeFolder");

            contentTypeFolder = contentTypeFolder.ToLower();
            return _converterBindings.ContainsKey(contentTypeFolder);
        }

        /// <summary>
        /// Returns false if no pattern matches; exceptions from the converter propagate to the
        /// caller.
        /// </summary>
        public bool ConvertFile(string contentType, string filePath)
        {
            if(string.IsNullOrEmpty(contentType))
                throw new ArgumentNullException("contentType");
            if(string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            IFileConverter fieConverter;
            if(TryGetConverterForFile(contentType, out fieConverter) == false)
                return false;

            fieConverter.ConvertFile(filePath);
            return true;
        }

        public bool RestoreFile(string contentType, string filePath)
        {
            if(string.IsNullOrEmpty(contentType))
                throw new ArgumentNullException("contentType");
            if(string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            IFileConverter fieConverter;
            if(TryGetConverterForFile(contentType, out fieConverter) == false)
                return false;

            fieConverter.RestoreFile(filePath);
            return true;
        }

        /// <summary>
        /// Arguments are not checked here; the operation's constructor performs the restore
        /// immediately.
        /// </summary>
        public RestoreFileOperation StartRestoreFile(string contentType, string filePath)
        {
            return new RestoreFileOperation(this, contentType, filePath);
        }

        private bool TryGetConverterForFile(string contentType, out IFileConverter fieConverter)
        {
            fieConverter = null;
            contentType = contentType.ToLower();
            // The first match wins, and patterns are ordered shortest first, so for content type
            // 'abc' the pattern 'a' is chosen over 'ab'.
            foreach(string pattern in _sortedPathPatterns)
            {
                if(contentType.StartsWith(pattern))
                {
                    // Each pattern is added together with its binding in SetConvertor, so this key
                    // is present.
                    fieConverter = _converterBindings[pattern];
                    return true;
                }
            }
            return false;
        }

        private void SortPathPatterns()
        {
            // Events are disabled during Sort so that sorting does not raise ListModified and call
            // this method again.
            _sortedPathPatterns.ListModifiedEventEnabled = false;

            _sortedPathPatterns.Sort((val1, val2) => val1.Length.CompareTo(val2.Length));

            _sortedPathPatterns.ListModifiedEventEnabled = true;
        }

        private readonly Dictionary<string, IFileConverter> _converterBindings;
        private readonly ObservableList<string> _sortedPathPatterns;

        public class RestoreFileOperation : IDisposable
        {
            /// <summary>
            /// With no matching converter, both flags stay false and no backup path is set, so
            /// Dispose does nothing.
            /// </summary>
            public RestoreFileOperation(FileCacheConverterController controller, string contentType, string filePath)
            {
                IFileConverter fileConverter;
                if(controller.TryGetConverterForFile(contentType, out fileConverter) == false)
                    return;

                RestoreRequired = true;
                _filePath = filePath;
                _backupFilePath = filePath + ".orig";

                try
                {
                    // The backup overwrites any existing '.orig' file and is taken before
                    // restoring, so Dispose can put back the unrestored content.
                    File.Copy(filePath, _backupFilePath, true);
                    fileConverter.RestoreFile(_filePath);
                    Success = true;
                }
                catch(Exception exception)
                {
                    // Failures are logged rather than thrown, leaving RestoreRequired true and
                    // Success false.
                    Debug.LogError(string.Format("Can't restore file '{0}' with '{1}': {2}", filePath, fileConverter.GetType().Name, exception));
                }
            }

            public bool Success { get; private set; }
            public bool RestoreRequired { get; private set; }

            public void Dispose()
            {
                // Copies the backup over the file and then deletes it; this also runs after a
                // failed restore, as long as the backup was made.
                if(string.IsNullOrEmpty(_backupFilePath) == false && File.Exists(_backupFilePath))
                {
                    File.Copy(_backupFilePath, _filePath, true);
                    File.Delete(_backupFilePath);
                }
            }
            
            private readonly string _filePath;
            private readonly string _backupFilePath;
        }
    }
}
