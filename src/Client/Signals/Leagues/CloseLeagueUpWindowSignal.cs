/*
 * Declares CloseLeagueUpWindowParameters, an IView plus a ChestToOpen string, and the signal that
 * carries it as event and action.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
	public class CloseLeagueUpWindowParameters
	{
		public IView View;
		public string ChestToOpen;
	}

	public class CloseLeagueUpWindowSignal : Signal<CloseLeagueUpWindowParameters>, ICloseLeagueUpWindowEvent, ICloseLeagueUpWindowAction
	{
	}
}
