/*
 * Writes 0 to the bot's ShootingTarget and leaves HuntTarget unchanged.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.WorldState.AI.Contexts;

    public class DropShootingTargetAction : BaseBotAction<BotContext>
    {
        public DropShootingTargetAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var entity = context.GameState.WorldState[context.BotId];
            entity.AiBattleData.ShootingTarget = 0;
        }

        public override UtilityAI.Interfaces.IAction Clone()
        {
            return new DropShootingTargetAction();
        }
    }
}
