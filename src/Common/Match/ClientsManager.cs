/*
 * Keeps the connected clients keyed by id and finds them by network address. Dropping a client
 * removes it and then notifies GameLogic. New clients get world-history tables built from the game
 * logic's pools. EmptyHistoricState is a shared record at time 0 with an empty table set.
 */
using System.Collections.Generic;
using Aftermath.Common.Input;
using Aftermath.Common.Logging;
using Aftermath.Common.WorldState;
using TableSet = Aftermath.Common.WorldState.TableSet;


namespace Aftermath.Common.Match
{
	public sealed class ClientsManager
	{
		private readonly Log _log;
		
		private readonly Dictionary<uint, Client> _clients;

		private readonly GameLogic _gameLogic;
		
		public readonly Client.HistoricRecord EmptyHistoricState;


		public ClientsManager(GameLogic gameLogic, Log log)
		{
			_log = log;
			_gameLogic = gameLogic;
			_clients = new Dictionary<uint, Client>();

			EmptyHistoricState = new Client.HistoricRecord
			{
				Time = 0,
				WorldState = new TableSet(_gameLogic.Pools.WorldState)
			};
		}


		public IDictionary<uint, Client> Clients => _clients;


		public void AcceptNewClient(uint id, ClientConnectionInfo nc)
		{
			var newClient = new Client(nc.AccountId, id, nc.Addr, _gameLogic.Pools.WorldState);
			// A repeated id replaces the existing client.
			_clients[id] = newClient;
		}

		
		public void DropClient(int addr)
		{
			var client = FindClientByAddr(addr);
			if (client != null)
			{
				var clientId = client.Id;

				// The client is removed before GameLogic is told, so it is already absent from
				// Clients during HandleDroppedClient.
				_clients.Remove(clientId);

				_gameLogic.HandleDroppedClient(clientId);
			}
		}
		
		
		public Client FindClientByAddr(int addr)
		{
			// This is a linear scan that returns the first client with a matching address, or null
			// if there is none.
			foreach (var c in _clients.Values)
			{
				if (c.Addr == addr)
				{
					return c;
				}
			}

			return null;
		}
		
		
		public Sample[] GetInput(uint id)
		{
			if (_clients.TryGetValue(id, out var client))
			{
				return client.Input;
			}

			return null;
		}

		
		/// <summary>
		/// Collect new client stats.
		/// </summary>
		public void UpdateStates(int time)
		{
			foreach (var client in _clients.Values)
			{
				// Example: at time 100, with state confirmed at 95 and input received to 103, the
				// stats get 5 and 3.
				client.Stats.StartTick(time, (time - client.LastConfirmedState), (client.LastReceivedInputTime - time));
			}
		}
	}
}
