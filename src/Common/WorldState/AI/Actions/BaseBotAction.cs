/*
 * Base for bot actions. The explicit IAction.Execute casts the untyped context to TContext and
 * forwards to the abstract typed Execute. InCooldown and InProgress give defaults that derived
 * actions may override.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.WorldState.AI.Contexts;
    using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

    public abstract class BaseBotAction<TContext> : IAction, IClone<IAction> where TContext : IContext
    {
        /// <summary>
        /// Requires a BotContext, because the as-cast gives null otherwise. The bot is in cooldown
        /// while its DoNothingUntil tick is at or after the current time.
        /// </summary>
        public virtual bool InCooldown(IContext context)
        {
            var botContext = context as BotContext;
            var botEntity = botContext.GameState.WorldState[botContext.BotId];
            return botEntity.AiBattleData.DoNothingUntil >= botContext.GameState.Time;
        }

        public virtual bool InProgress(IContext context)
        {
            return false;
        }

        void IAction.Execute(IContext context)
        {
            this.Execute((TContext) context);
        }

        protected abstract void Execute(TContext context);
        public abstract IAction Clone();
    }
}
