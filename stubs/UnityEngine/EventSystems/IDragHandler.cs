// Stand-in for the game engine's UnityEngine.EventSystems.IDragHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
