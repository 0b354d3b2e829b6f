/*
 * Measures round-trip time to one funnel endpoint. ResolvePing opens a websocket connection to the
 * funnel and starts a coroutine. The coroutine waits up to ConnectionTimeout for the connection,
 * then sends pings one at a time, timing each from send to successful reply, and stores their
 * average in AveragePing. An unreachable funnel, or one that stops answering before enough
 * replies, gets float.MaxValue. On every path the connection is disposed and IsComplete set, which
 * FunnelSelectionService polls, while Dispose only requests an early stop that the coroutine
 * notices at its next check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Aftermath.Client.Core.Utilities;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Services.Network
{
	public sealed class MetaPingResolver : IDisposable
	{
		/// <summary>
		/// The first ping counts as attempt 1, so a full run records PingAttemps - 1 measurements;
		/// with 5, four pings are averaged.
		/// </summary>
		private const int PingAttemps = 5;
		/// <summary>
		/// Milliseconds allowed since the last ping was sent; the timer restarts with each new
		/// ping.
		/// </summary>
		private const int PingTimeout = 1000;
		private const int ConnectionTimeout = 3000;
		/// <summary>
		/// Both loops tick the connection once per this real-time interval, so timeouts are checked
		/// only at that granularity.
		/// </summary>
		private const float MinimumAllowedPingIntervalSeconds = 1f;
		private readonly IFactory<MetaConnectionParameters, IMetaConnection> _metaConnectionFactory;
		private Stopwatch _timer;
		private int _pingAttempts;
		private IMetaConnection _metaConnection;
		private readonly IProvider<MetaConnectionParameters> _metaConnectionParameters;
		private readonly IAsyncProcessor _asyncProcessor;
		private MetaConnectionParameters _connectionParams;
		private bool _requestHardStop = false;
		private readonly List<float> _pings = new List<float>();
		public bool IsComplete { get; private set; }
		public float AveragePing { get; private set; }
		public string FunnelEndpoint { get; private set; }

		public MetaPingResolver(IFactory<MetaConnectionParameters, IMetaConnection> metaConnectionFactory,
			IProvider<MetaConnectionParameters> metaConnectionParameters, IAsyncProcessor asyncProcessor)
		{
			_metaConnectionFactory = metaConnectionFactory;
			_metaConnectionParameters = metaConnectionParameters;
			_asyncProcessor = asyncProcessor;
		}

		public void ResolvePing(string funnel)
		{
			FunnelEndpoint = funnel;
			_connectionParams = _metaConnectionParameters.Get();
			// The endpoint is written into the parameters object obtained from the provider before
			// the connection is built.
			_connectionParams.Endpoint = funnel;
			_metaConnection = new WebsocketConnection(_connectionParams);
			_asyncProcessor.StartCoroutine(Tick());
		}

		private IEnumerator Tick()
		{
			_pings.Clear();
			_metaConnection.ConnectAsync();
			_timer = new Stopwatch();
			_timer.Start();
			// Exits once connected, after 3000 ms, or on a hard stop.
			while (!_metaConnection.Connected && _timer.ElapsedMilliseconds < ConnectionTimeout && !_requestHardStop)
			{
				_metaConnection.Tick();
				yield return new WaitForSecondsRealtime(MinimumAllowedPingIntervalSeconds);
			}

			_timer.Stop();
			if (_metaConnection.Connected)
			{
				_metaConnection.OnMessage += OnMessage;
				// Counts the ping sent just below as attempt 1; OnMessage raises the count for
				// each successful reply.
				_pingAttempts = 1;
				_metaConnection.Ping();
				ResetTimer();
				// Ends when no reply comes within PingTimeout of the last ping, when PingAttemps
				// is reached, or on a hard stop.
				while (_timer.ElapsedMilliseconds < PingTimeout && _pingAttempts < PingAttemps && !_requestHardStop)
				{
					_metaConnection.Tick();
					yield return new WaitForSecondsRealtime(MinimumAllowedPingIntervalSeconds);
				}

				_metaConnection.OnMessage -= OnMessage;
				// Only a full set of replies yields an average; any shortfall counts as
				// unreachable.
				if (_pingAttempts >= PingAttemps)
				{
					AveragePing = _pings.Average();
				}
				else
				{
					AveragePing = float.MaxValue;
				}
			}
			else
			{
				AveragePing = float.MaxValue;
			}

			// IsComplete is set last, so a poller never sees completion before AveragePing is
			// final.
			_metaConnection.Dispose();
			IsComplete = true;
		}

		private void ResetTimer()
		{
			_timer.Stop();
			_timer.Reset();
			_timer.Start();
		}

		private void OnMessage(byte[] bytes)
		{
			var message = ServerToClient.Parser.ParseFrom(bytes);
			// Only responses with a Success part count; other messages are ignored.
			if (message.Response != null && message.Response.Success != null)
			{
				// Time since the last ResetTimer is the round trip of the ping just answered.
				_pings.Add(_timer.ElapsedMilliseconds);
				_pingAttempts++;
				// No further ping is sent after the last attempt, so the loop ends on its count
				// check.
				if (_pingAttempts < PingAttemps)
				{
					_metaConnection.Ping();
					ResetTimer();
				}
			}
		}

		public void Dispose()
		{
			_requestHardStop = true;
		}

		public class Factory : Zenject.Factory<MetaPingResolver>
		{
		}
	}
}
