using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to ChangeCharacterSignal.
    /// </summary>
    public interface IChangeCharacterEvent : IEvent<IView>
    {
    }
}
