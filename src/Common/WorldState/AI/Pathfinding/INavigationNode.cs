/*
 * Navigation grid node: a walkable flag, a world position and integer grid indices.
 */
using Volatile;

namespace Aftermath.Common.WorldState.Ai.Pathfinding {
    public interface INavigationNode {
        bool Walkable { get; }
        Vector2 Position { get; set; }
        int GridIndexX { get; set; }
        int GridIndexY { get; set; }
    }
}
