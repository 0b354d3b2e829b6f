using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches FindMatchSignal.
    /// </summary>
    public interface IFindMatchAction : IAction<IView>
    {
    }
}
