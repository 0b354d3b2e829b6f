namespace ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider.Infrastructure
{
    /// <summary>
    /// Builds a resource object from the bytes of its file.
    /// </summary>
    public interface IResourceCreator
    {
        object Create(byte[] data);
    }
}
