namespace ZENRIVAN.ResourceSystem.Infrastructure
{
    /// <summary>
    /// Higher values are started first.
    /// </summary>
    public enum RequestPriority
    {
        Background = 0,
        Secondary = 1,
        Primary = 2,
    }
}
