using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	/// <summary>
	/// Signal for stopping reconnecting to game server 
	/// </summary>
	public sealed class StopReconnectingToGameServerSignal : Signal,
		IStopReconnectingToGameServerEvent, IStopReconnectingToGameServerAction
	{
	}
}
