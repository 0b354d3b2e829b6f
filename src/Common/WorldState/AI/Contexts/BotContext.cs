using System.Collections.Generic;
using Aftermath.Common.WorldState.Ai;
using Aftermath.Common.WorldState.Ai.Pathfinding;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Contexts
{
    /// <summary>
    /// One context shared by all bots: the AI systems set GameState each tick and BotId per bot.
    /// </summary>
    public class BotContext : IContext
    {
        public GameState GameState;
        public uint BotId;
        public Dictionary<uint, BotPath> BotPaths;
        public NavigationField NavigationField;
        public int CountGetPathCalls;
        public int TargetUpdatePath;
    }
}
