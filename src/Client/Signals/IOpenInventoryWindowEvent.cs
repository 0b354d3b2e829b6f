using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to OpenInventoryWindowSignal.
    /// </summary>
    public interface IOpenInventoryWindowEvent : IEvent<IView>
    {
    }
}
