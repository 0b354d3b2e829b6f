namespace ZENRIVAN.ResourceSystem.Infrastructure
{
    /// <summary>
    /// A provider bound to a ResourceSystem; it queues its requests there.
    /// </summary>
    public interface IResourceProvider
    {
        void Initialize(ResourceSystem resourceSystem);
    }
}
