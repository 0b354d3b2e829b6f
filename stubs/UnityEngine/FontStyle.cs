// Stand-in for the game engine's UnityEngine.FontStyle (no registry serves the engine).
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
