using Volatile;

namespace Aftermath.Common.WorldState.Ai.Pathfinding
{
    /// <summary>
    /// One cell of the navigation grid: its centre and whether a bot fits there.
    /// </summary>
    public class NavigationNode : INavigationNode
    {
        public NavigationNode(bool walkable, Vector2 position, int gridIndexX, int gridIndexY)
        {
            Walkable = walkable;
            Position = position;
            GridIndexX = gridIndexX;
            GridIndexY = gridIndexY;
        }

        public bool Walkable { get; private set; }
        public Vector2 Position { get; set; }
        public int GridIndexX { get; set; }
        public int GridIndexY { get; set; }
    }
}
