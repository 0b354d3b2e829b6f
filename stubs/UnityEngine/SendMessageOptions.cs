// Stand-in for the game engine's UnityEngine.SendMessageOptions (no registry serves the engine).
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
