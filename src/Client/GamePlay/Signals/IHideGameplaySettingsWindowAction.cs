using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches HideGameplaySettingsWindowSignal.
    /// </summary>
    public interface IHideGameplaySettingsWindowAction : IAction
    {
    }
}
