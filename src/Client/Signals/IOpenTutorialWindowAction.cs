using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches OpenTutorialWindowSignal.
    /// </summary>
    public interface IOpenTutorialWindowAction : IAction<IView>
    {
    }
}
