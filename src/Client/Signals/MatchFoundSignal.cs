/*
 * Signal carrying a MatchInfo through the match-found action and event interfaces.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class MatchFoundSignal : Signal<MatchInfo>, IMatchFoundAction, IMatchFoundEvent
	{
	}
}
