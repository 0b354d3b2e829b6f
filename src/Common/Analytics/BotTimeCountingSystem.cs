/*
 * Each time it executes, counts one unit of AI control for every avatar that is driven by a bot
 * client or whose human player has gone idle. It also marks that avatar's world entity as a bot.
 * It does nothing when the bots config row 1 is disabled.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;

namespace Aftermath.Common.Analytics
{
    public class BotTimeCountingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var config = gs.RuleBook.BotsCommonConfig[1u];
            if (!config.Enabled) return;

            // Multiplies seconds by 30 to get units of gs.Time: 10 seconds gives 300. With a time
            // of 1000, input at 700 still counts as active, but input at 699 does not.
            var threshold = (uint)(config.SecondsToReplaceInactivePlayer * 30f);
            foreach (var pair in gs.WorldState.Avatar)
            {
                if (!gs.RuleBook.Client[pair.Key].IsBot && pair.Value.LastInputTime >= gs.Time - threshold)
                    continue;
                
                gs.Score.CreateEntity(pair.Key).AddBot().TimeControlledByAI++;
                gs.WorldState[pair.Key].AddBot();
            }
        }
    }
}
