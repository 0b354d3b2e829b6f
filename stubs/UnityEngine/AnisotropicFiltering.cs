// Stand-in for the game engine's UnityEngine.AnisotropicFiltering (no registry serves the engine).
namespace UnityEngine
{
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
}
