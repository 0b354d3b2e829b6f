// Stand-in for the game engine's UnityEngine.UI.MaskableGraphic (no registry serves the engine).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }
}
