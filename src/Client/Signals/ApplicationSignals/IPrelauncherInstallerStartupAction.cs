using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Dispatches PrelauncherInstallerStartupSignal.
    /// </summary>
    public interface IPrelauncherInstallerStartupAction : IAction
    {
    }
}
