using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Dispatches LevelLoadedSignal.
    /// </summary>
    public interface ILevelLoadedAction : IAction
    {
    }
}
