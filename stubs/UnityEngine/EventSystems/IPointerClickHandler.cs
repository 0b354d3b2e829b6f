// Stand-in for the game engine's UnityEngine.EventSystems.IPointerClickHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
