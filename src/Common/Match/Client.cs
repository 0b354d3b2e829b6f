/*
 * Holds one connected player's server-side state: a 64-slot input ring that Sample.Unpack fills by
 * tick modulo 64, a 64-entry ring of world snapshots, confirmation and input times, sent-traffic
 * counters and stats.
 */
using Aftermath.Common.Input;
using Aftermath.Common.WorldState;
using TableSet = Aftermath.Common.WorldState.TableSet;


namespace Aftermath.Common.Match
{
	public sealed class Client
	{
		public readonly uint Id;
		public readonly int Addr;
		public ConnectionState State;
		public readonly Sample[] Input;
		public int LastConfirmedState;
		public int LastReceivedInputTime;
		public readonly HistoricRecord[] WorldHistory;
		public readonly string AccountId;

		public ClientStats Stats;

		public Client(string accountId, uint id, int addr, TableSet.Pools pools)
		{
			AccountId = accountId;
			Id = id;
			Addr = addr;
			State = ConnectionState.Joining;
			
			Input = new Sample[64];
			for (var i = 0; i < Input.Length; i++)
			{
				Input[i] = new Sample();
			}

			Stats = new ClientStats();

			WorldHistory = new HistoricRecord[HistoricRecord.HistorySize];
			for (var i = 0; i < WorldHistory.Length; i++)
			{
				WorldHistory[i] = new HistoricRecord
				{
					WorldState = new TableSet(pools)
				};
			}
		}


		/// <summary>
		/// Example: input received up to 120 with state confirmed at 110 gives 10.
		/// </summary>
		public int DeltaTimeWithClient => LastReceivedInputTime - LastConfirmedState;

		
		public enum ConnectionState
		{
			Joining,
			Playing,
			/// <summary>
			/// A joined client waiting for the welcome data; the same state as Joining.
			/// </summary>
			Waiting = Joining
		}

		
		/// <summary>
		/// Tracks the sizes of the last three sent packets in a rotating window, along with their
		/// running sum.
		/// </summary>
		public class TrafficControl
		{
			public const int SentPacketsCount = 3;
			
			public long LastSentTime;
			public int TrafficLimit = 1200;
			public readonly int[] SentPacketsSize = new int[SentPacketsCount];
			public int SentPacketsSizeSum;
			public int SentPacketIndex;
			public int LastNonOpportunisticStateSent;
		}

		public TrafficControl Traffic = new TrafficControl();

		
		/// <summary>
		/// Pairs a tick with a world-state table snapshot.
		/// </summary>
		public class HistoricRecord
		{
			public const int HistorySize = 64;

			public int Time;
			public TableSet WorldState;
		}
	}
}
