using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to FindMatchSignal.
    /// </summary>
    public interface IFindMatchEvent : IEvent<IView>
    {
    }
}
