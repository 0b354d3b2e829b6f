using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to PlayerNameMissedSignal.
    /// </summary>
    public interface IPlayerNameMissedEvent : IEvent<IView>
    {
    }
}
