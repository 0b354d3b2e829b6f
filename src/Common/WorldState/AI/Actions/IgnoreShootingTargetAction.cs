/*
 * Makes a bot give up its current shooting target for a while. The target is recorded as
 * IgnoredTarget with an expiry tick, then both the shooting and hunt targets are cleared.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.WorldState.AI.Contexts;
    using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

    public class IgnoreShootingTargetAction : BaseBotAction<BotContext>
    {
        public IgnoreShootingTargetAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var entity = context.GameState.WorldState[context.BotId];
            var config = context.GameState.RuleBook[entity.AiBattleData.ConfigEntityId];
            
            // This copy must happen before ShootingTarget is cleared below; otherwise 0 would be
            // recorded as the ignored target.
            entity.AiBattleData.IgnoredTarget = entity.AiBattleData.ShootingTarget;
            // The expiry is Time plus DropSameTargetPeriodSeconds · 30, truncated to int.
            entity.AiBattleData.IgnoredTargetUntil = (int)(context.GameState.Time + config.BotDifficultyConfig.DropSameTargetPeriodSeconds * 30f);
            entity.AiBattleData.ShootingTarget = 0;
            entity.AiBattleData.HuntTarget = 0;
        }

        public override IAction Clone()
        {
            return new IgnoreShootingTargetAction();
        }
    }
}
