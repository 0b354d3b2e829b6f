/*
 * Signal carrying an IView for the open-daily-matches-window event and action interfaces.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class OpenDailyMatchesWindowSignal : Signal<IView>, IOpenDailyMatchesWindowEvent, IOpenDailyMatchesWindowAction
	{
	}
}
