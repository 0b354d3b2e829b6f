// Stand-in for the game engine's UnityEngine.EventSystems.IPointerUpHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
