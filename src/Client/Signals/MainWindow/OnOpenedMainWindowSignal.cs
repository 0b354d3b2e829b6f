/*
 * Payload-free signal for the main-window-opened event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MainWindow
{
	public sealed class OnOpenedMainWindowSignal : Signal, IOnOpenedMainWindowEvent, IOnOpenedMainWindowAction
	{
	}
}
