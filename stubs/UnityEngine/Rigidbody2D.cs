// Stand-in for the game engine's UnityEngine.Rigidbody2D: keeps its state; nothing is simulated (no registry serves the engine).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
    }
}
