/*
 * Writes 0 to the bot's HuntTarget and leaves its shooting target, input and stored path as they
 * are.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.WorldState.AI.Contexts;

    public class DropHuntTargetAction : BaseBotAction<BotContext>
    {
        public DropHuntTargetAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var entity = context.GameState.WorldState[context.BotId];
            entity.AiBattleData.HuntTarget = 0;
        }

        public override UtilityAI.Interfaces.IAction Clone()
        {
            return new DropHuntTargetAction();
        }
    }
}
