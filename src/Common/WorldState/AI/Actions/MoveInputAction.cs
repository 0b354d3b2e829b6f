/*
 * Steers a bot one step along its stored path. It finds the navigation node nearest the bot,
 * advances the path once the bot has reached the path's current node, and points the movement
 * input at the next node at Run. A BotPath for the bot must already exist, such as the one
 * PickPathAction stores.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.Extensions;
    using Aftermath.Common.Input;
    using Aftermath.Common.WorldState.AI;
    using Aftermath.Common.WorldState.AI.Contexts;
    using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
    using Aftermath.Common.WorldState.Ai.Pathfinding;

    public class MoveInputAction : BaseBotAction<BotContext>
    {
        public MoveInputAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            GameState gameState = context.GameState;
            var entityState = gameState.WorldState[context.BotId];
            var path = context.BotPaths[context.BotId];
            var currentNavigationNode = context.NavigationField.GetNearestNode(entityState.Transform.Position);

            // The bot has reached a node when its nearest navigation node is the path's current
            // one. The path advances at most one node per execution.
            if (currentNavigationNode == path.CurrentNavigationNode)
            {
                path.Advance();
            }

            // A null node means the path is used up. The input is then left untouched, so the last
            // movement angle and Run remain set.
            if (path.CurrentNavigationNode == null)
            {
                return;
            }

            // The direction runs from the bot's position to the node and is normalized before
            // conversion to an angle.
            Volatile.Vector2 deltaMove = path.CurrentNavigationNode.Position - entityState.Transform.Position;
            var deltaMoveNormalized = deltaMove.normalized;
            var normalizedRotationAngle = deltaMoveNormalized.GetRotationAngle();
            var input = gameState.Input.Input[context.BotId];
            input.MovementAngle = normalizedRotationAngle;
            input.MovementMagnitude = MovementMagnitude.Run;
            input.Time = (uint)gameState.Time;
            input.WorldTime = (uint)(gameState.Time - 1);
        }

        public override IAction Clone()
        {
            return new MoveInputAction();
        }
    }
}
