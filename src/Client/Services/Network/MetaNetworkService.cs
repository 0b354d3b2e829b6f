/*
 * Provides request/response and notification messaging over one meta connection, using protobuf
 * ServerToClient messages. Each request gets the next id and stays pending until a response with
 * the same id arrives. It is sent at once only when the service is up or the caller forces it, and
 * StartMetaService sends every pending request before marking the service up. An incoming message
 * goes to its request's callback, or to the Notification event when it carries a notification and
 * no response. StatusChanged reports true when the service comes up and false when
 * ShutDownMetaService takes it down.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Google.Protobuf;

namespace Aftermath.Client.Services.Network
{
	public sealed class MetaNetworkService : IMetaNetworkService, IProtoRestService, IProtoNotificationService,
		IDisposable, IRestService<ClientToServer, ServerToClient>
	{
		private IMetaConnection _connection;
		private const int DefaultRequestId = 0;

		/// <summary>
		/// Starts at 0 and is incremented before use, so the first request gets id 1.
		/// </summary>
		private int _requestId;
		private readonly List<RequestWrapper> _pendingRequests = new List<RequestWrapper>();
		/// <summary>
		/// Starts down, so requests made before StartMetaService are only queued.
		/// </summary>
		private bool _serviceDown = true;

		public MetaNetworkService()
		{
			_requestId = DefaultRequestId;
		}

		public bool IsServiceDown
		{
			get { return _serviceDown; }
		}

		/// <summary>
		/// Moves the message handler from any previous connection to the new one; the service state
		/// is left unchanged.
		/// </summary>
		public void SetMetaConnection(IMetaConnection metaConnection)
		{
			if (_connection != null)
			{
				_connection.OnMessage -= OnDataReceived;	
			}
			_connection = metaConnection;
			_connection.OnMessage += OnDataReceived;
		}

		public void StartMetaService()
		{
			// Without a connection nothing is sent and the service stays down.
			if (_connection == null)
			{
				return;
			}
			// Pending requests are sent before the state flips, and StatusChanged fires only if
			// the state actually changes.
			ServePendingMessages();
			SetServiceState(false);
		}

		public void ShutDownMetaService()
		{
			SetServiceState(true);
		}

		public void Request(ClientToServer requestMessage, Action<ServerToClient> responseCallback)
		{
			Request(requestMessage, responseCallback, false);
		}

		/// <summary>
		/// Returns the assigned id; with sendAnyways the message goes out even while down, and it
		/// still stays pending, so StartMetaService includes it when it sends pending requests.
		/// </summary>
		public int Request(ClientToServer requestMessage, Action<ServerToClient> responseCallback, bool sendAnyways)
		{
			_requestId++;
			requestMessage.Request.RequestId = _requestId;
			var request = new RequestWrapper(requestMessage, responseCallback);
			_pendingRequests.Add(request);

			if (!_serviceDown || sendAnyways)
			{
				// Needs a connection set through SetMetaConnection.
				_connection.Send(request.Request.ToByteArray());
			}

			return _requestId;
		}

		private void OnDataReceived(byte[] rawData)
		{
			// A message carrying both a response and a notification is handled only as a response.
			ServerToClient message = ServerToClient.Parser.ParseFrom(rawData);
			if (message.Response != null)
			{
				OnResponse(message);
			}
			else if (message.Notification != null)
			{
				OnNotification(message);
			}
		}

		private void OnNotification(ServerToClient message)
		{
			Notification.SafeInvoke(message);
		}

		private void OnResponse(ServerToClient message)
		{
			int index = -1;
			for (int i = 0; i < _pendingRequests.Count; i++)
			{
				if (_pendingRequests[i].Request.Request.RequestId == message.Response.RequestId)
				{
					index = i;
					break;
				}
			}

			// A response for an unknown or already answered id is dropped.
			if (index < 0)
			{
				return;
			}

			RequestWrapper request = _pendingRequests[index];
			// Removed before the callback runs, so each request is answered once.
			_pendingRequests.RemoveAt(index);

			request.ResponseCallback.SafeInvoke(message);
		}

		private void ServePendingMessages()
		{
			foreach (RequestWrapper pendingRequest in _pendingRequests)
			{
				_connection.Send(pendingRequest.Request.ToByteArray());
			}
		}

		public void Dispose()
		{
			// Clears StatusChanged subscribers but leaves Notification subscribers in place.
			StatusChanged = null;
			if (_connection != null)
			{
				_connection.OnMessage -= OnDataReceived;	
				_connection.Disconnect();
			}
		}

		public event Action<ServerToClient> Notification;

		private void SetServiceState(bool serviceDown)
		{
			if (_serviceDown != serviceDown)
			{
				_serviceDown = serviceDown;
				// Subscribers receive the up state, the inverse of _serviceDown.
				StatusChanged.SafeInvoke(!serviceDown);
			}
		}

		public event Action<bool> StatusChanged;

		public void ResetService()
		{
			// Set directly, so StatusChanged is not raised; pending requests and their callbacks
			// are dropped, and a new SetMetaConnection is needed before StartMetaService does
			// anything.
			_serviceDown = true;
			_pendingRequests.Clear();
			if (_connection != null)
			{
				_connection.OnMessage -= OnDataReceived;
				_connection.Disconnect();
			}
			_connection = null;
		}

		private sealed class RequestWrapper
		{
			public RequestWrapper(ClientToServer request, Action<ServerToClient> responseCallback)
			{
				Request = request;
				ResponseCallback = responseCallback;
			}

			public ClientToServer Request { get; private set; }
			public Action<ServerToClient> ResponseCallback { get; private set; }
		}
	}
}
