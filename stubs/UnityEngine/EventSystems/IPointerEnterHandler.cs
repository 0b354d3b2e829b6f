// Stand-in for the game engine's UnityEngine.EventSystems.IPointerEnterHandler (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
