// Stand-in for the game engine's UnityEngine.Font: a named asset with no data behind it (no registry serves the engine).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
