/*
 * Bot path over navigation nodes: the current and next node, the final destination, and Advance to
 * step forward.
 */
using Aftermath.Common.WorldState.Ai.Pathfinding;
using Volatile;

namespace Aftermath.Common.WorldState.Ai {
    public interface IBotPath {
        INavigationNode CurrentNavigationNode { get; }
        INavigationNode NextNavigationNode { get; }
        Vector2 Destination { get; }
        void Advance();
    }
}
