namespace ZENRIVAN.ResourceSystem.Common
{
    /// <summary>
    /// Maps a content to the file that holds it in the cache.
    /// </summary>
    public interface IFileCacheFileInfoProvider
    {
        FileInfo GetFileInfo(LoadableContent content);
    }
}
