/*
 * Parameterless signal that InGameplayState listens to through its event interface.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	public sealed class MatchFinishedSignal : Signal, IMatchFinishedAction, IMatchFinishedEvent
	{
		
	}
}
