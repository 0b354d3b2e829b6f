/*
 * Fixed ring of preallocated GameState snapshots that all share the caller's pools. A tick maps to
 * the slot at tick modulo the size, so Put and Get for ticks one size apart hit the same slot.
 */
using Aftermath.Common.Logging;

namespace Aftermath.Common.Match
{
    public sealed class GameStateHistory
    {
        private readonly GameState.GameStatePools _pools;
        private readonly GameState[] _history;

        public GameStateHistory(GameState.GameStatePools pools, int historySize)
        {
            _pools = pools;
            _history = new GameState[historySize];
            for (int i = 0; i < _history.Length; ++i)
            {
                _history[i] = new GameState(NullLog.Instance, pools);
            }
        }

        public int Size
        {
            get { return _history.Length; }
        }

        /// <summary>
        /// Returns whatever the slot holds, which may belong to an older tick; with size 64,
        /// Get(70) returns the state put for tick 6 if tick 70 was never stored.
        /// </summary>
        public GameState Get(uint tick)
        {
            return _history[tick % (uint) _history.Length];
        }

        public GameState Put(GameState state)
        {
            var dest = _history[state.Time % (uint) _history.Length];
            dest.Copy(state);
            return dest;
        }

        /// <summary>
        /// Time is reset after Copy so the slot carries the requested tick even if newState had
        /// another one.
        /// </summary>
        public void ReplaceState(uint tick, GameState newState)
        {
            GameState dest = Get(tick);
            dest.Copy(newState);
            dest.Time = (int)tick;
        }

        public void Clear()
        {
            for (int i = 0; i < _history.Length; ++i)
            {
                _history[i] = new GameState(NullLog.Instance, _pools);
            }
        }
    }
}
