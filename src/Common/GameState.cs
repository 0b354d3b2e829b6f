/*
 * Holds the state of one simulation tick: the tick number, rule book, world, score and input
 * tables, plus the pools the world and input tables are constructed with. Copy makes this state
 * mirror another. It shares the rule book and score by reference and delegates world and input to
 * their own Copy methods. Extension helpers answer common queries against a state, such as
 * friendliness, an avatar's team and whether an entity is dead. A list shuffle is included as
 * well.
 */
using Aftermath.Common.Logging;
using Aftermath.Common.Score;
using Aftermath.Common.WorldState;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Extensions.ArrayExtensions;
using System.Linq;
using Aftermath.Common.Input;

namespace Aftermath.Common {
	public sealed class GameState {
		public sealed class GameStatePools {
			public readonly RuleBook.TableSet.Pools RuleBook = new RuleBook.TableSet.Pools();
			public readonly WorldState.TableSet.Pools WorldState = new WorldState.TableSet.Pools();
			public readonly Score.TableSet.Pools Score = new Score.TableSet.Pools();
			public readonly Input.TableSet.Pools Input = new Input.TableSet.Pools();
			public readonly ECS.DeferredTableOps Deferred = new ECS.DeferredTableOps();
		}

		public readonly Log Log;

		public const int Hz = 30;
		/// <summary>
		/// At 30 Hz a tick lasts about 0.0333 s, or 33.3 ms.
		/// </summary>
		public const float TickDurationSec = 1.0f / Hz;
		public const float TickDurationMs = 1e3f / Hz;

		public int Time;
		public RuleBook.TableSet RuleBook;
		public readonly WorldState.TableSet WorldState;
		public Score.TableSet Score;
		public readonly Input.TableSet Input;

		public readonly GameStatePools Pools;

		public GameState(Log log, GameStatePools pools) {
			Log  = log;
			// RuleBook and Score stay null here until Copy or a caller assigns them, and Time
			// stays -1 until set.
			Time = -1;
			Pools = pools;
			WorldState = new WorldState.TableSet(pools.WorldState);
			Input = new Input.TableSet(pools.Input);
		}

		public void Copy(GameState gs2) {
			Time = gs2.Time;
			// Rule book and score become shared with gs2, so later changes to those objects are
			// seen by both states.
			RuleBook  = gs2.RuleBook;
			Score     = gs2.Score;
			WorldState.Copy(gs2.WorldState);
			Input.Copy(gs2.Input);
		}
	}

	namespace Extensions {
		public static class GameStateExtensions {
			public static bool AreFriendly(this GameState state, uint id1, uint id2) {
				var hostilityGroup1 = state.WorldState.HostilityGroup[id1];
				var hostilityGroup2 = state.WorldState.HostilityGroup[id2];

				// An entity without a hostility group is friendly to every entity; otherwise two
				// entities are friendly only when they share a hostility layer.
				if (hostilityGroup1 == null || hostilityGroup2 == null) { return true; }
				return hostilityGroup1.HostilityLayer == hostilityGroup2.HostilityLayer;
			}

			public static uint GetLocalPlayerTeamId(this GameState state, uint localPlayerAvatarEntityId) {
				return state.GetAvatarTeamId(localPlayerAvatarEntityId);
			}

			public static uint GetAvatarTeamId(this GameState state, uint avatarEntityId) {
				// Maps the entity to its Id, then reads that Id's Client entry in the rule book;
				// RuleBook must already be assigned.
				var avatar  = state.WorldState[avatarEntityId];
				var avatarId = avatar.Id;
				var team    = state.RuleBook.Client[avatarId].Team;
				var teamId  = team.Id;
				return teamId;
			}

			public static bool IsDead(this GameState state, uint id) {
				// An entity counts as dead whenever it has no Health entry.
				var h = state.WorldState.Health[id];
				return h == null;
			}
		}

		public static class ListExtensions {
			public static void Shuffle<T>(this System.Collections.Generic.List<T> list) {
				// A new Random is created on each call. Each slot is swapped with a strictly later
				// one, so a two-element list [a,b] always becomes [b,a].
				System.Random r = new System.Random();
				for (int i = 0; i < list.Count - 1; i++) {
					int j = r.Next(i + 1, list.Count);
					list.Swap(i, j);
				}
			}

			public static void Swap<T>(this System.Collections.Generic.List<T> list, int i, int j) {
				var t = list[i];
				list[i] = list[j];
				list[j] = t;
			}
		}
	}
}
