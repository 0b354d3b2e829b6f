// Stand-in for the game engine's UnityEngine.LineTextureMode (no registry serves the engine).
namespace UnityEngine
{
    public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }
}
