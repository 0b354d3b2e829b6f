/*
 * Stores received server states in a fixed ring indexed by tick modulo buffer size, and keeps a
 * reference to the newest one. Writers get a slot from GetStateToWrite and report it through
 * UpdateLast; readers use GetLast or Get. Get fills a gap by interpolating between the nearest
 * real states around the requested tick, writing the result into the gap's own slot and marking it
 * interpolated.
 */
using Aftermath.Common;
using Aftermath.Common.Utils;
using Zenject;

namespace Aftermath.Client.GamePlay.Core
{
    public sealed class GameStateDataBuffer : IGameStateDataBuffer, IProvider<int, ServerGameStateData>
    {
        private readonly ServerGameStateData[] _buffer;
        private ServerGameStateData _lastState;
        private int _recivedStates;

        private readonly IGameStateInterpolator _gameStateInterpolator;

        public GameStateDataBuffer(int bufferSize, IFactory<GameState> gameStateFactory, IGameStateInterpolator gameStateInterpolator)
        {
            _gameStateInterpolator = gameStateInterpolator;

            // Every slot is preallocated with LastReceivedInput of -1 and its own game state, so
            // slots are reused rather than replaced.
            _buffer = new ServerGameStateData[bufferSize];
            for (int i = 0; i < _buffer.Length; i++)
            {
                _buffer[i] = new ServerGameStateData()
                {
                    LastReceivedInput = -1,
                    GameState = gameStateFactory.Create()
                };
            }
        }

        public ServerGameStateData GetLast()
        {
            return _lastState;
        }

        public void UpdateLast(ServerGameStateData state)
        {
            // Only a strictly newer tick replaces the newest state; an equal or older one is
            // ignored.
            if ( _lastState == null || _lastState.GameState.Time < state.GameState.Time )
            {
                _lastState = state;
            }
        }

        public ServerGameStateData Get(int tick)
        {
            if (_lastState != null)
            {
                // Example: with 64 slots, tick 130 maps to slot 2, which may instead hold tick 66
                // or another tick.
                int dataBufferIndex = tick % _buffer.Length;
                if (_buffer[dataBufferIndex].GameState.Time == tick)
                {
                    return _buffer[dataBufferIndex];
                }

                // Interpolation happens only for a tick older than the newest state whose slot
                // holds an older tick. A slot holding a newer tick gives null, and so does a tick
                // at or past the newest without an exact match.
                if (_lastState.GameState.Time > tick && _buffer[dataBufferIndex].GameState.Time < tick)
                {
                    ServerGameStateData stateToInterpolateData = _buffer[dataBufferIndex];

                    GameState leftState = null;
                    // Searches back at most one less than the buffer size for a real,
                    // non-interpolated state.
                    for (int leftTick = tick - 1; leftTick > tick - _buffer.Length; leftTick--)
                    {
                        var leftData = _buffer[leftTick % _buffer.Length];
                        if (leftData.GameState.Time == leftTick && !leftData.IsInterpolated)
                        {
                            leftState = _buffer[leftTick % _buffer.Length].GameState;
                            break;
                        }
                    }

                    if (leftState == null) { return null; }

                    GameState rightState = null;
                    for (int rightTick = tick + 1; rightTick <= _lastState.GameState.Time; rightTick++)
                    {
                        var rightData = _buffer[rightTick % _buffer.Length];
                        if (rightData.GameState.Time == rightTick && !rightData.IsInterpolated)
                        {
                            rightState = _buffer[rightTick % _buffer.Length].GameState;
                            break;
                        }
                    }

                    _gameStateInterpolator.Interpolate(leftState, rightState, stateToInterpolateData.GameState, tick);
                    // The interpolated entry takes the newest state's last received input.
                    stateToInterpolateData.LastReceivedInput = _lastState.LastReceivedInput;
                    stateToInterpolateData.IsInterpolated = true;

                    return stateToInterpolateData;
                }
            }

            return null;
        }

        public ServerGameStateData GetStateToWrite(uint tick)
        {
            ServerGameStateData dataToWrite = _buffer[tick % _buffer.Length];

            // A slot that already holds a later tick is not handed out. Example: with 64 slots,
            // tick 70 uses slot 6 and gets null if slot 6 holds tick 134.
            if (dataToWrite.GameState.Time <= tick)
            {
                return dataToWrite;
            }

            return null;
        }
    }
}
