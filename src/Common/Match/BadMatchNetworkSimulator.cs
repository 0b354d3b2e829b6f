/*
 * Wraps an IMatchNetwork and adds simulated latency, jitter and burst loss per connection address
 * in both directions. Sent packets wait in _delayedToSend and received packets wait in
 * _delayedToRecv until their due time. Both queues are advanced only inside Recv and SendPrepared,
 * so packets move only as often as the caller makes those calls. Each Recv that returns data must
 * be followed by ReleaseRecv, and each PrepareToSend by SendPrepared. Packet buffers are recycled
 * through a pool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Aftermath.Common.WorldState;
using Random = Aftermath.Common.WorldState.Random;


namespace Aftermath.Common.Match
{
	public sealed class BadMatchNetworkSimulator: IMatchNetwork
	{
		[Serializable]
		public class Profile
		{
			public int Latency;
			public int Jitter;
			public int LossPercent;
			public int MaxLossSequence;
			/// <summary>
			/// Runtime burst state: the number of upcoming packets still to drop. Both directions
			/// for one address share it.
			/// </summary>
			public int PacketsLeftToLose;
		}
		
		
		public static readonly Profile DefaultProfile = new Profile
		{
			Latency = 120, Jitter = 0, LossPercent = 0, MaxLossSequence = 4
		};

		
		public readonly Dictionary<int, Profile> Profiles;

		private readonly Random _random = new Random();
		private readonly IMatchNetwork _net;
		private readonly Stopwatch _timer;
		private readonly Stack<DelayedPacket> _packetPool = new Stack<DelayedPacket>();
		private readonly List<DelayedPacket> _delayedToSend = new List<DelayedPacket>();
		private readonly List<DelayedPacket> _delayedToRecv = new List<DelayedPacket>();
		private DelayedPacket _bufferedSendPacket;
		private DelayedPacket _bufferedRecvPacket;

		
		public BadMatchNetworkSimulator(IMatchNetwork net, Profile profile)
		{
			// Entry 0 is the template that new connections copy. Address 0 also means "nothing" in
			// Recv and GetLostConnection.
			Profiles = new Dictionary<int, Profile>{{ 0, profile }};
			_net = net;
			_timer = new Stopwatch();
			_timer.Start();
			
			_random.S0 = (ulong) DateTime.Now.Millisecond;
			_random.S1 = (ulong) DateTime.Now.Second;
		}
		
		
		ClientConnectionInfo IMatchNetwork.GetNewConnection()
		{
			var networkConnection = _net.GetNewConnection();

			if (networkConnection != null)
			{
				var defaultProfile = Profiles[0];
				// Each connection gets its own copy so the burst counters of different connections
				// do not interfere.
				Profiles[networkConnection.Addr] = new Profile
				{
					Latency = defaultProfile.Latency,
					Jitter = defaultProfile.Jitter,
					LossPercent = defaultProfile.LossPercent,
					MaxLossSequence = defaultProfile.MaxLossSequence
				};
			}

			return networkConnection;
		}
		
		
		int IMatchNetwork.GetLostConnection()
		{
			var addr = _net.GetLostConnection();
			if (addr != 0)
			{
				Profiles.Remove(addr);
				DeletePacketsForAddr(addr);
			}

			return addr;
		}
		
		
		///<returns>address</returns>
		int IMatchNetwork.Recv(out byte[] buf, out int offset, out int len)
		{
			// Draining inner packets and flushing due sends happen before delivery on every call.
			Recv();
			SendDelayed();
			
			if (_delayedToRecv.Count > 0)
			{
				var minIdx = 0;
				// The earliest due packet is chosen, so jitter can reorder packets relative to
				// their arrival.
				for (var i = 1; i < _delayedToRecv.Count; i++)
				{
					if (_delayedToRecv[i].Time < _delayedToRecv[minIdx].Time)
					{
						minIdx = i;
					}
				}

				_bufferedRecvPacket = _delayedToRecv[minIdx];
				if (_timer.ElapsedMilliseconds >= _bufferedRecvPacket.Time)
				{
					_delayedToRecv.RemoveAt(minIdx);

					buf = _bufferedRecvPacket.Data;
					offset = 0;
					len = _bufferedRecvPacket.Size;
					return _bufferedRecvPacket.Addr;
				}
				// else next call
			}

			buf = null;
			offset = 0;
			len = 0;
			return 0;
		}

		
		void IMatchNetwork.ReleaseRecv()
		{
			_packetPool.Push(_bufferedRecvPacket);
			_bufferedRecvPacket = null;
		}
		
		
		void IMatchNetwork.PrepareToSend(out byte[] buf, out int offset, out int len)
		{
			_bufferedSendPacket = NewPacket();
			buf = _bufferedSendPacket.Data;
			offset = 0;
			// The caller may fill up to the pooled buffer's full capacity.
			len = _bufferedSendPacket.Data.Length;
		}
		
		
		void IMatchNetwork.SendPrepared(int addr, int len)
		{
			// A Dictionary indexer throws for an address with no profile.
			var profile = Profiles[addr];
			if (!SimulateLoss(profile))
			{
				_bufferedSendPacket.Addr = addr;
				_bufferedSendPacket.Size = len;
				// Example: elapsed 1000 ms with Latency 120 and no jitter gives a due time of
				// 1120.
				_bufferedSendPacket.Time = _timer.ElapsedMilliseconds + CalcDelay(profile);
				_delayedToSend.Add(_bufferedSendPacket);
			}
			else
			{
				_packetPool.Push(_bufferedSendPacket);
			}
			_bufferedSendPacket = null;
			
			Recv();
			SendDelayed();
		}
		

		void IMatchNetwork.Disconnect(int addr)
		{
			_net.Disconnect(addr);
		}


		private void DeletePacketsForAddr(int addr)
		{
			for (var i = _delayedToRecv.Count - 1; i >= 0; i--)
			{
				var packet = _delayedToRecv[i];
				if (packet.Addr == addr)
				{
					_delayedToRecv.RemoveAt(i);
					_packetPool.Push(packet);
				}
			}

			for (var i = _delayedToSend.Count - 1; i >= 0; i--)
			{
				var packet = _delayedToSend[i];
				if (packet.Addr == addr)
				{
					_delayedToSend.RemoveAt(i);
					_packetPool.Push(packet);
				}
			}
		}
		
		
		private void SendDelayed()
		{
			var time = _timer.ElapsedMilliseconds;
			// Iterating backward keeps indices valid while due packets are removed.
			for (var i = _delayedToSend.Count - 1; i >= 0; i--)
			{
				var packet = _delayedToSend[i];
				if (time >= packet.Time)
				{
					_net.PrepareToSend(out var buf, out var offset, out var len);
					// The inner network's buffer must hold the whole delayed packet.
					if (packet.Size > len)
						throw new OverflowException();
					
					Buffer.BlockCopy(packet.Data, 0, buf, offset, packet.Size);
					_net.SendPrepared(packet.Addr, packet.Size);
					
					_delayedToSend.RemoveAt(i);
					_packetPool.Push(packet);
				}
			}
		}
		
		
		private void Recv()
		{
			while (true)
			{
				var addr = _net.Recv(out var buf, out var offset, out var len);
				if (addr == 0)
				{
					// nothing received
					return;
				}

				// Packets from addresses without a profile are dropped, but the inner buffer is
				// still released.
				if (Profiles.TryGetValue(addr, out var profile))
				{
					if (!SimulateLoss(profile))
					{
						var packet = NewPacket();
						packet.Addr = addr;
						packet.Size = len;
						packet.Time = _timer.ElapsedMilliseconds + CalcDelay(profile);
						Buffer.BlockCopy(buf, offset, packet.Data, 0, len);
						_delayedToRecv.Add(packet);
					}
				}
				_net.ReleaseRecv();
			}
		}

		
		/// <summary>
		/// While a burst is running, each packet is dropped and the counter is decremented.
		/// Otherwise a NextInt roll over 100 below LossPercent drops the packet and sets the burst
		/// length from a roll over MaxLossSequence.
		/// </summary>
		private bool SimulateLoss(Profile profile)
		{
			if (profile.PacketsLeftToLose > 0)
			{
				profile.PacketsLeftToLose--;
				return true;
			}
			
			if (RandomGenerator.NextInt(_random, 100) < profile.LossPercent)
			{
				profile.PacketsLeftToLose = RandomGenerator.NextInt(_random, profile.MaxLossSequence);
				return true;
			}

			return false;
		}

		
		private long CalcDelay(Profile profile)
		{
			var time = profile.Latency;
			if (profile.Jitter > 0)
			{
				// Example: Latency 120 and Jitter 20 give 100 plus a NextInt roll over 40.
				time += RandomGenerator.NextInt(_random, (int) 2 * profile.Jitter) - (int) profile.Jitter;
			}
			return time;
		}

		
		private DelayedPacket NewPacket()
		{
			if (_packetPool.Count > 0)
				return _packetPool.Pop();
			// Pooled buffers keep old bytes, so Size marks the valid length.
			return new DelayedPacket{ Data = new byte[16 * 1024]};
		}


		private class DelayedPacket
		{
			public long Time;
			public int Addr;
			public byte[] Data;
			public int Size;
		}
	}
}
