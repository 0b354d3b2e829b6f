// Stand-in for the game engine's UnityEngine.EventSystems.PointerEventData: where a pointer is and what it did
// (no registry serves the engine). Tests build one and pass it to a handler; there is no input to make them.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
        public bool dragging { get; set; }
    }
}
