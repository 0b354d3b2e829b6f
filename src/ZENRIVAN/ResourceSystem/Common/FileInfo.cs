namespace ZENRIVAN.ResourceSystem.Common
{
    /// <summary>
    /// A file of the cache: its logical path, version hash and content MD5.
    /// </summary>
    public class FileInfo
    {
        public FileInfo(string path, string hashCode, string md5)
        {
            Path = path;
            HashCode = hashCode;
            MD5 = md5;
        }

        public string Path { get; private set; }
        public string HashCode { get; private set; }
        public string MD5 { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} (hashCode={1})", Path, HashCode);
        }
    }
}
