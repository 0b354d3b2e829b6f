/*
 * Payload-free signal implementing the prelauncher installer action and the project installer
 * startup event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
	public sealed class PrelauncherInstallerStartupSignal : Signal, IPrelauncherInstallerStartupAction,
		IProjectInstallerStartupEvent
	{
	}
}
