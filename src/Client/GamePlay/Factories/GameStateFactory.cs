/*
 * Creates a new GameState on every call; all of them share the single log and pool set injected
 * into the factory.
 */
using Aftermath.Common;
using static Aftermath.Common.GameState;
using Aftermath.Common.Logging;
using Zenject;

namespace Aftermath.Client.GamePlay.Factories
{
    public class GameStateFactory : IFactory<GameState>
    {
        private readonly Log _log;
        private readonly GameStatePools _pools;

        public GameStateFactory(Log log, GameStatePools pools)
        {
            _log = log;
            _pools = pools;
        }

        public GameState Create()
        {
            return new GameState(_log, _pools);
        }
    }
}
