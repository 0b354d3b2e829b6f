// Stand-in for the game engine's UnityEngine.ShaderVariantCollection: nothing to warm up without a renderer (no registry serves the engine).
namespace UnityEngine
{
    public sealed class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }

        public void WarmUp() { isWarmedUp = true; }
    }
}
