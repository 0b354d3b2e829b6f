/*
 * Builds analytic data from a context supplied through SetContext.
 */
namespace Aftermath.Client.Analytics.Helpers
{
    public interface IDataFiller<out TData, in TContext> where TContext : IAnalyticDataContext
    {
        void SetContext(TContext context);
        TData GetData();
    }
}
