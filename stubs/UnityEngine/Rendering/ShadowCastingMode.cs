// Stand-in for the game engine's UnityEngine.Rendering.ShadowCastingMode (no registry serves the engine).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
