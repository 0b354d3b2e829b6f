// Stand-in for the game engine's UnityEngine.TextureWrapMode (no registry serves the engine).
namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
}
