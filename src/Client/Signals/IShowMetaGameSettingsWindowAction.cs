using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches ShowMetaGameSettingsWindowSignal.
    /// </summary>
    public interface IShowMetaGameSettingsWindowAction : IAction
    {
    }
}
