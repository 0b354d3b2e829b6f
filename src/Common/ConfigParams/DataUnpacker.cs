using System;

namespace Aftermath.Common.ConfigParams
{
    /// <summary>
    /// An unpacker that runs the given action on the game state.
    /// </summary>
    public sealed class DataUnpacker : IDataUnpacker
    {
        private readonly Action<GameState> _unpack;

        public DataUnpacker(Action<GameState> unpack)
        {
            _unpack = unpack;
        }

        public void Unpack(GameState gameState)
        {
            _unpack(gameState);
        }
    }
}
