namespace ZENRIVAN.ResourceSystem.Common
{
    /// <summary>
    /// Normal creates a resource anew from its file on every load; Memory keeps the created
    /// resource and hands the same object to later loads of the same content version.
    /// </summary>
    public enum LoadMode
    {
        Normal = 0,
        Memory = 1,
    }
}
