/*
 * Sets the bot's hunt target to an entity id fixed at construction. The copy constructor used by
 * Clone carries that id over, so every clone targets the same entity.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.WorldState.AI.Contexts;

    public class ChooseHuntTargetAction : BaseBotAction<BotContext>
    {
        /// <summary>
        /// Other actions write 0 to HuntTarget to mean no hunt target.
        /// </summary>
        private readonly uint _targetId;

        public ChooseHuntTargetAction(uint targetId)
        {
            _targetId = targetId;
        }

        public ChooseHuntTargetAction(ChooseHuntTargetAction other)
        {
            _targetId = other._targetId;
        }

        public override UtilityAI.Interfaces.IAction Clone()
        {
            return new ChooseHuntTargetAction(this);
        }

        protected override void Execute(BotContext context)
        {
            var entity = context.GameState.WorldState[context.BotId];
            entity.AiBattleData.HuntTarget = _targetId;
        }
    }
}
