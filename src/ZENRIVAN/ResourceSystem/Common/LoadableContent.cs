namespace ZENRIVAN.ResourceSystem.Common
{
    /// <summary>
    /// Something the external provider can fetch: where to download it and which version it is.
    /// The key names it inside its content folder of the cache.
    /// </summary>
    public abstract class LoadableContent
    {
        protected LoadableContent(string downloadUrl, string hashCode, string md5 = null)
        {
            DownloadUrl = downloadUrl;
            HashCode = hashCode;
            MD5 = md5;
        }

        public string DownloadUrl { get; set; }
        public string HashCode { get; set; }
        public string MD5 { get; set; }

        public abstract string GetKey();

        public override string ToString()
        {
            return string.Format("{0} '{1}' (hashCode={2})", GetType().Name, GetKey(), HashCode);
        }
    }
}
