// Stand-in for the Volatile physics library's collision filter delegate (no registry serves Volatile).
namespace Volatile
{
    /// <summary>
    /// Says whether bodyA, while it moves, is pushed out of bodyB.
    /// </summary>
    public delegate bool VoltCollisionFilter(VoltBody bodyA, VoltBody bodyB);
}
