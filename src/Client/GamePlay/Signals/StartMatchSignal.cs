using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
/// <summary>
/// Signal for entering match
/// </summary>
	public sealed class StartMatchSignal : Signal, IStartMatchAction, IStartMatchEvent
	{
	}
}
