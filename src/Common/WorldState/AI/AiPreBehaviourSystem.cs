/*
 * Runs the pre-behaviour utility AIs for each bot with AI battle data, but only when the common
 * bot config is enabled. Before evaluating a bot it clears that bot's expired timers. Once those
 * periods have passed, the AIs see a zeroed do-nothing time and no ignored target.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.Interfaces;

namespace Aftermath.Common.WorldState.AI
{
    public class AiPreBehaviourSystem : ExecutableSystem
    {
        private readonly List<IUtilityAi> _botUtilitiesAi;
        private readonly BotContext _context;

        public AiPreBehaviourSystem(IAiUtilityFactory aiFactory, BotContext context)
        {
            _botUtilitiesAi = aiFactory.GetUtilityAis(AiSystems.PreBehaviour);
            _context = context;
        }

        public override void Execute(GameState gs)
        {
            var botConfig = gs.RuleBook.BotsCommonConfig[1];

            if (!botConfig.Enabled)
            {
                return;
            }

            _context.GameState = gs;
            
            foreach (var kvp in gs.WorldState.AiBattleData)
            {
                CheckAiTimers(gs.WorldState[kvp.Key], gs);

                _context.BotId = kvp.Key;
                for (int i = 0; i < _botUtilitiesAi.Count; i++)
                {
                    _botUtilitiesAi[i].Evalute(_context, gs);
                }
            }          
        }

        private void CheckAiTimers(Entity botEntity, GameState gs)
        {
            var aiBattle = botEntity.AiBattleData;
            // The strict comparison keeps a timer active on its own end tick, so with
            // DoNothingUntil 50 it is cleared at time 51.
            if (aiBattle.DoNothingUntil < gs.Time)
            {
                aiBattle.DoNothingUntil = 0;
            }

            if (aiBattle.IgnoredTargetUntil < gs.Time)
            {
                // The ignored target is dropped together with its timer.
                aiBattle.IgnoredTargetUntil = 0;
                aiBattle.IgnoredTarget = 0;
            }
        }
    }
}
