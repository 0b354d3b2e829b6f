/*
 * Returns true for the five Photon status codes that end a connection: client disconnect, server
 * disconnect, server logic, user limit and timeout.
 */
using ExitGames.Client.Photon;

namespace Aftermath.Client.Services.Network.Gameplay
{
	public static class StatusCodeExt
	{
		public static bool IsDisconnected(this StatusCode code)
		{
			return code == StatusCode.Disconnect || code == StatusCode.DisconnectByServer ||
				code == StatusCode.DisconnectByServerLogic ||
				code == StatusCode.DisconnectByServerUserLimit ||
				code == StatusCode.TimeoutDisconnect;
		}
	}
}
