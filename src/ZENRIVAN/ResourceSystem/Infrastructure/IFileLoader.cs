using System;
using ZENRIVAN.Common.Responses;

namespace ZENRIVAN.ResourceSystem.Infrastructure
{
    /// <summary>
    /// Downloads a URL into a local file.
    /// </summary>
    public interface IFileLoader
    {
        void LoadFile(string url, string path, OnProgress onProgress, Action<SimpleResponse> onResponse);
    }
}
