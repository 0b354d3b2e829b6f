/*
 * Puts a bot into an idle pause. It clears the hunt and shooting targets, stops movement input,
 * and sets DoNothingUntil, which BaseBotAction.InCooldown compares with the current time.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.WorldState.AI.Contexts;
    using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

    public class DoNothingAction : BaseBotAction<BotContext>
    {
        public const uint Id = 0;

        public DoNothingAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var entity = context.GameState.WorldState[context.BotId];
            var config = context.GameState.RuleBook[entity.AiBattleData.ConfigEntityId];
            
            entity.AiBattleData.HuntTarget = 0;
            entity.AiBattleData.ShootingTarget = 0;
            // The configured seconds are multiplied by 30 and added to Time, then truncated to
            // int. For example, 2 seconds at Time 300 gives 360.
            entity.AiBattleData.DoNothingUntil = (int)(context.GameState.Time + config.BotDifficultyConfig.DoNothingIntervalSeconds * 30f);
            
            var input = context.GameState.Input[context.BotId];
            
            // Movement is stopped only when the bot has an input entry.
            if(input != null) input.Input.MovementMagnitude = Common.Input.MovementMagnitude.Stop;
        }

        public override IAction Clone()
        {
            return new DoNothingAction();
        }
    }
}
