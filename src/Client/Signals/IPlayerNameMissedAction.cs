using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches PlayerNameMissedSignal.
    /// </summary>
    public interface IPlayerNameMissedAction : IAction<IView>
    {
    }
}
