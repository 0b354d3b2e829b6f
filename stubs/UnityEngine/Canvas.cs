// Stand-in for the game engine's UnityEngine.Canvas: the root component of a UI tree (no registry serves the engine).
// Smallest form the DI helper needed (ZenjectExtensions.BindView resolves it); the engine helper's fuller copy replaces it.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
