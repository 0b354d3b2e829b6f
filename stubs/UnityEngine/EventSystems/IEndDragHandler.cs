// Stand-in for the game engine's UnityEngine.EventSystems.IEndDragHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
