/*
 * Parameterless signal, usable through both its action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	public sealed class HideLeaderboardSignal : Signal, IHideLeaderboardAction, IHideLeaderboardEvent
	{
		
	}
}
