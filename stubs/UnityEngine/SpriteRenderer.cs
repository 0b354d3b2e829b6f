// Stand-in for the game engine's UnityEngine.SpriteRenderer (no registry serves the engine).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; }
    }
}
