/*
 * Holds the current processed game state: Set stores it, and the inherited provider reads it back.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public interface ILocalGameStateService : IProvider<ProcessedGameStateData>
    {
        void Set(ProcessedGameStateData state);
    }
}
