// Stand-in for the game engine's UnityEngine.EventSystems.IPointerExitHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
