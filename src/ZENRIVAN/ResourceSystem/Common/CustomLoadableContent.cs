namespace ZENRIVAN.ResourceSystem.Common
{
    /// <summary>
    /// Content named by a key given by the caller. Without a URL it can only come from the cache;
    /// an empty hash accepts any cached version.
    /// </summary>
    public class CustomLoadableContent : LoadableContent
    {
        public CustomLoadableContent(string key) : this(key, null, string.Empty)
        {
        }

        public CustomLoadableContent(string key, string downloadUrl, string hashCode) : base(downloadUrl, hashCode)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public override string GetKey()
        {
            return Key;
        }
    }
}
