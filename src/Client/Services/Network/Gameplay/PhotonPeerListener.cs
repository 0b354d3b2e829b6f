/*
 * Adapts Photon's peer listener callbacks into C# events, forwarding each callback's arguments
 * unchanged to the subscribers. GameplayServerConnection subscribes to all four and detaches them
 * on disconnect, and the nested Factory lets Zenject create a new listener for each connection.
 */
using System;
using Aftermath.Client.Core.Utilities;
using ExitGames.Client.Photon;

namespace Aftermath.Client.Services.Network.Gameplay
{
	public sealed class PhotonPeerListener : IPhotonPeerListener
	{
		public PhotonPeerListener()
		{
		}

		public event Action<DebugLevel, string> OnDebugReturn;
		public event Action<OperationResponse> OnOperationResponced;
		public event Action<StatusCode> OnStatusChange;
		public event Action<EventData> OnEventRecived;

		public void DebugReturn(DebugLevel level, string message)
		{
			OnDebugReturn.SafeInvoke(level, message);
		}

		public void OnOperationResponse(OperationResponse operationResponse)
		{
			OnOperationResponced.SafeInvoke(operationResponse);
		}

		public void OnStatusChanged(StatusCode statusCode)
		{
			OnStatusChange.SafeInvoke(statusCode);
		}

		public void OnEvent(EventData eventData)
		{
			OnEventRecived.SafeInvoke(eventData);
		}

		public class Factory : Zenject.Factory<PhotonPeerListener>
		{
		}
	}
}
