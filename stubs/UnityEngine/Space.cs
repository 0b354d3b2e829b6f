// Stand-in for the game engine's UnityEngine.Space (no registry serves the engine).
namespace UnityEngine
{
    public enum Space { World, Self }
}
