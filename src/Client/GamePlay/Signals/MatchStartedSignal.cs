using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
/// <summary>
/// Signal for match connection setting 
/// </summary>
	public sealed class MatchStartedSignal : Signal, IMatchStartedAction, IMatchStartedEvent
	{
	}
}
