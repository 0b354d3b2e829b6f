/*
 * Handles status effects for an avatar from processed game state.
 */
using Aftermath.Client.GamePlay.Core;

namespace Aftermath.Client.GamePlay.Presentation.Processors
{
    public interface IStatusEffectProcessor
    {
        void Process(ProcessedGameStateData gs, uint avatarId);
    }
}
