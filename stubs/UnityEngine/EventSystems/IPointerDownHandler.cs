// Stand-in for the game engine's UnityEngine.EventSystems.IPointerDownHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
