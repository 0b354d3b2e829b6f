using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches OpenDailyMatchesWindowSignal.
    /// </summary>
    public interface IOpenDailyMatchesWindowAction : IAction<IView>
    {
    }
}
