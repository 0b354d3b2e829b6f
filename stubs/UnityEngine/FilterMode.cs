// Stand-in for the game engine's UnityEngine.FilterMode (no registry serves the engine).
namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
}
