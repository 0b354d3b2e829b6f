/*
 * Decides each tick which avatars are bot-controlled and gives them AI battle data. Avatars
 * flagged as bots, or idle longer than the configured limit, get a bot component, while active
 * humans lose both bot and battle data. Living bots without battle data get it from a difficulty
 * config, and dead bots have their input reset.
 */
using System;
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.WorldState.AI
{
    public class AiInitSystem : ExecutableSystem
    {
        public AiInitSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            var botConfig = gs.RuleBook.BotsCommonConfig[1];

            if (!botConfig.Enabled)
            {
                return;
            }

            // Seconds are turned into time units at 30 per second. A
            // SecondsToReplaceInactivePlayer of 10 gives a limit of 300, so an avatar whose last
            // input is older than Time minus 300 is handed to a bot.
            const int oneSecond = 30;
            var secondLimit = (uint)(botConfig.SecondsToReplaceInactivePlayer * oneSecond);

            foreach (var avatarKvp in gs.WorldState.Avatar)
            {
                var entity = gs.WorldState[avatarKvp.Key];
                var clientTable = gs.RuleBook.Client[avatarKvp.Key];

                if (clientTable.IsBot || avatarKvp.Value.LastInputTime < (gs.Time - secondLimit))
                {
                    entity.AddBot();
                }
                else
                {
                    // Bot to Manual
                    {
                        entity.DelBot();
                        entity.DelAiBattleData();
                        continue;
                    }
                }

                if (entity.Bot != null && !entity.IsDead() && entity.AiBattleData == null)
                {
                    if (AiHelper.BotDifficultyConfig == null)
                    {
                        entity.AddAiBattleData(GetDifficultyEntity(gs.RuleBook, clientTable.BotDifficulty), float.MinValue);
                    }
                    else if(AiHelper.IsOverwriteEnabled)
                    {
                        entity.AddAiBattleData(GetDifficultyEntity(gs.RuleBook, (uint)AiHelper.BotDifficultyConfig.DifficultyValue), float.MinValue);
                    }
                }

                if (entity.Bot != null && entity.IsDead())
                {
                    gs.Input.Input[avatarKvp.Key].Reset();
                }
            }
        }

        private uint GetDifficultyEntity(RuleBook.TableSet rulebook, uint difficulty)
        {
            // Returns the key of the first config whose DifficultyValue matches, and throws if
            // none does.
            foreach(var difficultyKvp in rulebook.BotDifficultyConfig)
            {
                if(difficultyKvp.Value.DifficultyValue == difficulty)
                {
                    return difficultyKvp.Key;
                }
            }

            throw new Exception(string.Format("Unknow bot difficulty {0}", difficulty));
        }
    }
}
