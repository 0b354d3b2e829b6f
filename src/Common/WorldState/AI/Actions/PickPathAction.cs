/*
 * Plans a route from the bot to its hunt target. The target position is snapped to a walkable node
 * and a path is requested from the node nearest the bot. On a Complete result the nodes are copied
 * into the bot's BotPath along with the target position; any other result leaves an existing path
 * untouched.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using System.Collections.Generic;
    using Aftermath.Common.WorldState.AI.Contexts;
    using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
    using Ai;
    using Ai.Pathfinding;

    public class PickPathAction : BaseBotAction<BotContext>
    {
        private readonly Queue<INavigationNode> _cachedQueue = new Queue<INavigationNode>();

        public PickPathAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var gameState = context.GameState;
            var entity = gameState.WorldState[context.BotId];
            var huntTargetEntity = gameState.WorldState[entity.AiBattleData.HuntTarget];
            context.NavigationField.TryGetNearestWalkableNode(huntTargetEntity.Transform.Position, 1,
                out NavigationNode to);
            var path = context.NavigationField.GetPath(
                context.NavigationField.GetNearestNode(entity.Transform.Position), to);
            // Every request is counted, including requests that do not complete.
            context.CountGetPathCalls++;

            if (path.ResultType != NavigationPath.NavigationResultType.Complete)
            {
                return;
            }

            // LastTimeFoundPath is stamped only for complete paths.
            entity.AiBattleData.LastTimeFoundPath = gameState.Time;

            // The queue is kept between executions and cleared first, so only this path's nodes
            // reach SetPath. Each clone gets its own queue.
            _cachedQueue.Clear();
            foreach (var pathNode in path.Path)
            {
                _cachedQueue.Enqueue(pathNode);
            }

            // A BotPath is created the first time this bot gets a path and reused afterwards.
            if (!context.BotPaths.ContainsKey(entity.Id))
            {
                context.BotPaths.Add(entity.Id, new BotPath());
            }

            context.BotPaths[entity.Id].SetPath(_cachedQueue, huntTargetEntity.Transform.Position);
        }

        public override IAction Clone()
        {
            return new PickPathAction();
        }
    }
}
