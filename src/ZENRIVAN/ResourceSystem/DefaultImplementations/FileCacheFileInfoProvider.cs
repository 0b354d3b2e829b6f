/*
 * Builds a cache FileInfo whose path is a folder derived from the content's runtime type name,
 * followed by the content key. Example: a type named TextureInfo is lower-cased, loses 'info' and
 * gains 's', giving 'textures/<key>'.
 */
using ZENRIVAN.ResourceSystem.Common;

namespace ZENRIVAN.ResourceSystem.DefaultImplementations
{
    public class FileCacheFileInfoProvider : IFileCacheFileInfoProvider
    {
        public FileInfo GetFileInfo(LoadableContent content)
        {
            string typeName = content.GetType().Name.ToLower();
            for(int i = 0, count = ServiceWords.Length; i < count; i++)
            {
                var serviceWord = ServiceWords[i];
                typeName = typeName.Replace(serviceWord, string.Empty);
            }

            typeName += "s";

            string filePath = System.IO.Path.Combine(typeName, content.GetKey());
            return new FileInfo(filePath, content.HashCode, content.MD5);
        }

        private static readonly string[] ServiceWords = {"data", "info", "model", "container"};
    }
}
