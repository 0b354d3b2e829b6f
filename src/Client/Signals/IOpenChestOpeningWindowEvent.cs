using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to OpenChestOpeningWindowSignal.
    /// </summary>
    public interface IOpenChestOpeningWindowEvent : IEvent<OpenChestOpeningWindowParameters>
    {
    }
}
