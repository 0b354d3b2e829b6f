using System.Collections.Generic;

namespace Aftermath.Common.WorldState.Ai.Pathfinding
{
    /// <summary>
    /// The result of a search: the nodes to walk, from the one after the start to the goal.
    /// </summary>
    public class NavigationPath
    {
        public enum NavigationResultType
        {
            Complete,
            NoPath,
            InvalidNodes
        }

        public NavigationPath(NavigationResultType resultType, List<INavigationNode> path)
        {
            ResultType = resultType;
            Path = path ?? new List<INavigationNode>();
        }

        public NavigationResultType ResultType { get; private set; }
        public List<INavigationNode> Path { get; private set; }
    }
}
