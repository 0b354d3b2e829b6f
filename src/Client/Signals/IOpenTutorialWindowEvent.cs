using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to OpenTutorialWindowSignal.
    /// </summary>
    public interface IOpenTutorialWindowEvent : IEvent<IView>
    {
    }
}
