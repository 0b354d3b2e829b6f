/*
 * Signal carrying an IView, typed by the find-match event and action interfaces.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class FindMatchSignal : Signal<IView>, IFindMatchEvent, IFindMatchAction
	{
	}
}
