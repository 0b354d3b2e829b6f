/*
 * Wraps a Photon UDP peer as the gameplay connection. Connect builds a fresh PhotonPeerListener,
 * routes its callbacks into this class and starts connecting. The owner then pumps traffic through
 * HandleIncomingTraffic and SendOutgoingTraffic. Payloads in both directions travel as a byte
 * array under parameter key 0, and their sizes go to the statistics collector. A disconnect status
 * from Photon tears the peer down through Disconnect, after which Connect can build a new one.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Utilities;
using ExitGames.Client.Photon;
using Zenject;

namespace Aftermath.Client.Services.Network.Gameplay
{
	public sealed class GameplayServerConnection : IGameplayConnection, IDisposable
	{
		/// <summary>
		/// Serves both as the operation code and as the parameter key that holds the payload.
		/// </summary>
		private const byte GameplayCode = 0;

		private PhotonPeer _peer;
		private readonly IFactory<PhotonPeerListener> _listenersFactory;
		private PhotonPeerListener _peerListener;
		private readonly IGameplayTechnicalStatisticsCollector _technicalStatisticsCollector;

		/// <summary>
		/// One dictionary is reused for every send; Send overwrites its single entry each time.
		/// </summary>
		private readonly Dictionary<byte, object> _sendData = new Dictionary<byte, object>
		{
			{ GameplayCode, null }
		};

		public GameplayServerConnection(IFactory<PhotonPeerListener> listenersFactory,
			IGameplayTechnicalStatisticsCollector technicalStatisticsCollector)
		{
			_listenersFactory = listenersFactory;
			_technicalStatisticsCollector = technicalStatisticsCollector;
		}

		public event Action<StatusCode> OnStatusChanged;
		public event Action OnConnect;
		public event Action OnDisconnect;
		public event Action<byte[]> OnEvent;

		/// <summary>
		/// Set as soon as connecting starts, not when the server confirms; OnConnect signals the
		/// confirmation.
		/// </summary>
		public bool IsOpen { get; private set; }

		void IGameplayConnection.HandleIncomingTraffic()
		{
			// DispatchIncomingCommands returns true while more commands are queued, so the loop
			// drains the whole queue in one call.
			while (IsOpen && _peer.DispatchIncomingCommands())
			{
			}
		}

		void IGameplayConnection.SendOutgoingTraffic()
		{
			// SendOutgoingCommands returns true while more remains to send, so the loop flushes
			// everything queued.
			while (IsOpen && _peer.SendOutgoingCommands())
			{
			}
		}

		void IGameplayConnection.Connect(string serverAddress, string applicationName)
		{
			// A second Connect while open is ignored; after Disconnect a new listener and peer are
			// created.
			if (IsOpen)
			{
				return;
			}

			_peerListener = _listenersFactory.Create();

			_peerListener.OnDebugReturn += DebugReturn;
			_peerListener.OnOperationResponced += OnOperationResponse;
			_peerListener.OnEventRecived += OnEventChanged;
			_peerListener.OnStatusChange += OnStatusChange;

			_peer = new PhotonPeer(_peerListener, ConnectionProtocol.Udp);

			_peer.Connect(serverAddress, applicationName);

			IsOpen = true;
		}

		public void Disconnect()
		{
			if (_peer == null)
			{
				return;
			}

			// Handlers are removed before disconnecting so no further events from this peer reach
			// the class, and OnDisconnect is raised only after the state is reset.
			ClearListener();
			_peer.Disconnect();
			_peer = null;
			IsOpen = false;
			OnDisconnect.SafeInvoke();
		}

		public void Send(byte[] data)
		{
			if (_peer == null)
			{
				return;
			}

			_sendData[GameplayCode] = data;
			// The final false argument sends the payload unreliably.
			_peer.OpCustom(GameplayCode, _sendData, false);
			_technicalStatisticsCollector.OutTrafficSended(data.Length);
		}

		private void DebugReturn(DebugLevel level, string message)
		{
		}

		private void OnOperationResponse(OperationResponse operationResponse)
		{
		}

		/// <summary>
		/// For a disconnect code, Disconnect runs first, so OnDisconnect is raised before
		/// OnStatusChanged reports the code.
		/// </summary>
		private void OnStatusChange(StatusCode statusCode)
		{
			StatusCode code = (StatusCode)statusCode;

			if (code == StatusCode.Connect)
			{
				OnConnect.SafeInvoke();
			}

			if (code.IsDisconnected())
			{
				Disconnect();
			}

			OnStatusChanged.SafeInvoke(code);
		}

		private void OnEventChanged(EventData eventData)
		{
			var data = eventData.Parameters;
			// The payload is read as a byte array under key 0; other parameters are ignored.
			var receivedData = (byte[])data[GameplayCode];
			OnEvent.SafeInvoke(receivedData);
			_technicalStatisticsCollector.InTrafficRecived(receivedData.Length);
		}

		private void ClearListener()
		{
			if (_peerListener != null)
			{
				_peerListener.OnDebugReturn -= DebugReturn;
				_peerListener.OnOperationResponced -= OnOperationResponse;
				_peerListener.OnEventRecived -= OnEventChanged;
				_peerListener.OnStatusChange -= OnStatusChange;

				_peerListener = null;
			}
		}

		/// <summary>
		/// Clears the listener and most subscribers, then disconnects; OnDisconnect is not cleared,
		/// so its subscribers still hear this disconnect when a peer exists.
		/// </summary>
		void IDisposable.Dispose()
		{
			ClearListener();
			OnStatusChanged = null;
			OnConnect = null;
			OnEvent = null;
			IsOpen = false;
			((IGameplayConnection)this).Disconnect();
		}
	}
}
