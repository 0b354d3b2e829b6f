using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    /// <summary>
    /// Refreshes one part of the hint context from the current game state for the given player.
    /// </summary>
    public interface IUpdateHintContextAdapter : IAdapter<IHintContext, GameState, uint>
    {
    }
}
