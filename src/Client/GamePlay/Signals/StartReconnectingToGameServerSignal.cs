using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	/// <summary>
	/// Signal for starting reconnecting to game server 
	/// </summary>
	public sealed class StartReconnectingToGameServerSignal : Signal,
		IStartReconnectingToGameServerAction, IStartReconnectingToGameServerEvent
	{
	}
}
