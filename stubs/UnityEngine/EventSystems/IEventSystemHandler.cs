// Stand-in for the game engine's UnityEngine.EventSystems.IEventSystemHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
