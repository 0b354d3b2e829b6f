using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Listens to SetDebugWindowVisibilitySignal.
    /// </summary>
    public interface ISetDebugWindowVisibilityEvent : IEvent<SetDebugWindowVisibilityParameters>
    {
    }
}
