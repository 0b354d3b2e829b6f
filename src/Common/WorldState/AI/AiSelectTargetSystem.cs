/*
 * Runs the target-selection utility AIs on each tick for every entity with AI battle data. It sets
 * the context's game state once and its bot id per bot before evaluating each AI in list order.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.Interfaces;

namespace Aftermath.Common.WorldState.AI
{
    public class AiSelectTargetSystem : ExecutableSystem
    {
        private readonly List<IUtilityAi> _botUtilitiesAi;
        private readonly BotContext _context;

        public AiSelectTargetSystem(IAiUtilityFactory aiFactory, BotContext context)
        {
            _botUtilitiesAi = aiFactory.GetUtilityAis(AiSystems.SelectTarget);
            _context = context;
        }

        public override void Execute(GameState gs)
        {
            _context.GameState = gs;

            foreach (var kvp in gs.WorldState.AiBattleData)
            {
                _context.BotId = kvp.Key;
                for (int i = 0; i < _botUtilitiesAi.Count; i++)
                {
                    // All AIs in the list evaluate the same bot before the loop moves to the next
                    // one.
                    _botUtilitiesAi[i].Evalute(_context, gs);
                }
            }
        }
    }
}
