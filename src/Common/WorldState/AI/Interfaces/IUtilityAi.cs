/*
 * Evaluates against an AI context and the current GameState.
 */
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Interfaces
{
    public interface IUtilityAi
    {
        void Evalute(IContext context, GameState gs);
    }
}
