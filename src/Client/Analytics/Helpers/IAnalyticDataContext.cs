namespace Aftermath.Client.Analytics.Helpers
{
    /// <summary>
    /// Marks the data an analytic data filler reads from.
    /// </summary>
    public interface IAnalyticDataContext
    {
    }
}
