using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Dispatches SetDebugWindowVisibilitySignal.
    /// </summary>
    public interface ISetDebugWindowVisibilityAction : IAction<SetDebugWindowVisibilityParameters>
    {
    }
}
