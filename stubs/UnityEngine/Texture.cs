// Stand-in for the game engine's UnityEngine.Texture: image size and sampling settings; nothing is drawn (no registry serves the engine).
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int _width;
        protected int _height;

        public virtual int width { get { return _width; } set { _width = value; } }
        public virtual int height { get { return _height; } set { _height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }
}
