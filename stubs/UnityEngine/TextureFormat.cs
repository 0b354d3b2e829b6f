// Stand-in for the game engine's UnityEngine.TextureFormat (no registry serves the engine).
namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, RFloat = 18, RGBAFloat = 20, R8 = 63 }
}
