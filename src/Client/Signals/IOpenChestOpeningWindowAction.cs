using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches OpenChestOpeningWindowSignal.
    /// </summary>
    public interface IOpenChestOpeningWindowAction : IAction<OpenChestOpeningWindowParameters>
    {
    }
}
