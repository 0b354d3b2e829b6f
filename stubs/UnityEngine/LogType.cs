// Stand-in for the game engine's UnityEngine.LogType (no registry serves the engine).
namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
}
