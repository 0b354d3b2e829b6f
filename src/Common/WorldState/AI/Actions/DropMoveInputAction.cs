/*
 * Stops a bot's movement. It sets MovementMagnitude to Stop, stamps the input with the current
 * Time and a WorldTime one lower, and removes the bot's stored path so that movement needs a new
 * path later.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Common.Input;
    using Contexts;
    using UtilityAI.Interfaces;

    public class DropMoveInputAction : BaseBotAction<BotContext>
    {
        public DropMoveInputAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var gameState = context.GameState;
            var input = gameState.Input.Input[context.BotId];
            input.MovementMagnitude = MovementMagnitude.Stop;
            input.Time = (uint)gameState.Time;
            input.WorldTime = (uint)(gameState.Time - 1);
            context.BotPaths.Remove(context.BotId);
        }

        public override IAction Clone()
        {
            return new DropMoveInputAction();
        }
    }
}
