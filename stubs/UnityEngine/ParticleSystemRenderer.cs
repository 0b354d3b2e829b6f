// Stand-in for the game engine's UnityEngine.ParticleSystemRenderer (no registry serves the engine).
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
