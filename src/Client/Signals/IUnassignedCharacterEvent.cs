using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to UnassignedCharacterSignal.
    /// </summary>
    public interface IUnassignedCharacterEvent : IEvent<IView>
    {
    }
}
