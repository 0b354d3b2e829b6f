// Stand-in for the game engine's UnityEngine.Projector: keeps its settings; projects nothing (no registry serves the engine).
namespace UnityEngine
{
    public sealed class Projector : Behaviour
    {
        public Material material { get; set; }
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 10f;
    }
}
