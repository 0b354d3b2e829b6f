// Stand-in for the game engine's UnityEngine.EventSystems.IBeginDragHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
