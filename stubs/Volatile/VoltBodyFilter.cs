// Stand-in for the Volatile physics library's body filter delegate (no registry serves Volatile).
namespace Volatile
{
    /// <summary>
    /// Says whether a cast may hit the given body.
    /// </summary>
    public delegate bool VoltBodyFilter(VoltBody body);
}
