using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches OpenInventoryWindowSignal.
    /// </summary>
    public interface IOpenInventoryWindowAction : IAction<IView>
    {
    }
}
