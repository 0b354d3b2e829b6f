using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to SignedInSignal.
    /// </summary>
    public interface ISignedInEvent : IEvent<IView>
    {
    }
}
