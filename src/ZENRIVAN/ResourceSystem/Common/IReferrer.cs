namespace ZENRIVAN.ResourceSystem.Common
{
    /// <summary>
    /// An owner of asset references; an asset stays in memory while any referrer holds it.
    /// </summary>
    public interface IReferrer
    {
    }
}
