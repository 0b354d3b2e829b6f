// Stand-in for the game engine's UnityEngine.NetworkReachability (no registry serves the engine).
namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
