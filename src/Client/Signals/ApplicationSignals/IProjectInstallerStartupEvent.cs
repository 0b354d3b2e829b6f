using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Listens to PrelauncherInstallerStartupSignal.
    /// </summary>
    public interface IProjectInstallerStartupEvent : IEvent
    {
    }
}
