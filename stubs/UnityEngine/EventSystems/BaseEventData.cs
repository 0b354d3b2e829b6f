// Stand-in for the game engine's UnityEngine.EventSystems.BaseEventData (no registry serves the engine).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule = eventSystem; }

        internal EventSystem currentInputModule { get; private set; }

        public bool used { get; private set; }

        public void Use() { used = true; }
        public void Reset() { used = false; }
    }
}
