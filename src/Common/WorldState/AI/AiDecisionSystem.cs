/*
 * Runs the decision-stage utility AIs for every bot on each tick. Execute points the context at
 * the current game state. For each entity with AI battle data it sets the context's bot id and
 * evaluates every AI in list order, so the AIs see one bot at a time.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.Interfaces;

namespace Aftermath.Common.WorldState.AI
{
    public class AiDecisionSystem : ExecutableSystem
    {
        private readonly List<IUtilityAi> _botUtilitiesAi;
        private readonly BotContext _context;

        public AiDecisionSystem(IAiUtilityFactory aiFactory, BotContext context)
        {
            _botUtilitiesAi = aiFactory.GetUtilityAis(AiSystems.Decision);
            _context = context;
        }

        public override void Execute(GameState gs)
        {
            _context.GameState = gs;

            foreach(var kvp in gs.WorldState.AiBattleData)
            {
                _context.BotId = kvp.Key;
                for (int i = 0; i < _botUtilitiesAi.Count; i++)
                {
                    _botUtilitiesAi[i].Evalute(_context, gs);
                }
            }          
        }
    }
}
