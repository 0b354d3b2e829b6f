using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	/// <summary>
	/// Signal for disconnecting from game server
	/// </summary>
	public sealed class DisconnectedFromGameServerSignal : Signal,
		IDisconnectedFromGameServerAction, IDisconnectedFromGameServerEvent
	{
	}
}
