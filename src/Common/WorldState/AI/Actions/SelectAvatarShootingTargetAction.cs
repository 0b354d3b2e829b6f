/*
 * Copies HuntTarget into ShootingTarget so the bot fires at what it hunts. A hunt target of 0
 * clears the shooting target.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.WorldState.AI.Contexts;
    using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

    public class SelectAvatarShootingTargetAction : BaseBotAction<BotContext>
    {
        public SelectAvatarShootingTargetAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var entity = context.GameState.WorldState[context.BotId];
            entity.AiBattleData.ShootingTarget = entity.AiBattleData.HuntTarget;
        }

        public override IAction Clone()
        {
            return new SelectAvatarShootingTargetAction();
        }
    }
}
