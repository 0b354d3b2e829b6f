using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to OpenDailyMatchesWindowSignal.
    /// </summary>
    public interface IOpenDailyMatchesWindowEvent : IEvent<IView>
    {
    }
}
