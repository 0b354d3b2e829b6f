/*
 * Holds the latest processed game state in memory. Set replaces it, and Get returns it, or the
 * type's default value before any Set.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class LocalGameStateProvider : ILocalGameStateService
    {
        private ProcessedGameStateData _localState;

        public ProcessedGameStateData Get()
        {
            return _localState;
        }

        public void Set(ProcessedGameStateData state)
        {
            _localState = state;
        }
    } 
}
