// Stand-in for the game engine's UnityEngine.AnimatorCullingMode (no registry serves the engine).
namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
}
