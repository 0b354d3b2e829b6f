/*
 * Runs the movement-stage utility AIs for each bot holding AI battle data, one bot at a time
 * through the context. Before that it resets the per-tick path state on that context.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.Interfaces;

namespace Aftermath.Common.WorldState.AI
{
    public class AiMovingSystem : ExecutableSystem
    {
        private readonly List<IUtilityAi> _botUtilitiesAi;
        private readonly BotContext _context;

        public AiMovingSystem(IAiUtilityFactory aiFactory, BotContext context)
        {
            _botUtilitiesAi = aiFactory.GetUtilityAis(AiSystems.MovingSystem);
            _context = context;
        }

        public override void Execute(GameState gs)
        {
            _context.GameState = gs;
            // The counter restarts on every call, so any per-frame limit on path requests applies
            // per Execute call.
            _context.CountGetPathCalls = 0;

            // The interval is converted at 30 units per second, so 2 seconds gives 60.
            _context.TargetUpdatePath = (int)(gs.RuleBook.BotsCommonConfig[1].UpdatePathIntervalSeconds * 30);

            foreach (var kvp in gs.WorldState.AiBattleData)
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
