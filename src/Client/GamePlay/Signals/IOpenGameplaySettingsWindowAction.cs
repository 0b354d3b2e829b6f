using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches OpenGameplaySettingsWindowSignal.
    /// </summary>
    public interface IOpenGameplaySettingsWindowAction : IAction
    {
    }
}
