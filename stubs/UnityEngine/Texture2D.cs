// Stand-in for the game engine's UnityEngine.Texture2D: keeps a pixel array (no registry serves the engine).
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] _pixels;
        private static Texture2D _white;
        private static Texture2D _black;

        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = width;
            _height = height;
            format = textureFormat;
            _pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

        public TextureFormat format { get; private set; }

        public static Texture2D whiteTexture { get { return _white ?? (_white = Filled("white", Color.white)); } }
        public static Texture2D blackTexture { get { return _black ?? (_black = Filled("black", Color.black)); } }

        private static Texture2D Filled(string name, Color color)
        {
            var t = new Texture2D(4, 4) { name = name };
            for (int i = 0; i < t._pixels.Length; i++) t._pixels[i] = color;
            return t;
        }

        public Color GetPixel(int x, int y)
        {
            if (_width == 0 || _height == 0) return Color.clear;
            // Out-of-range coordinates always clamp here, whatever wrapMode says, unlike Unity,
            // which clamps or repeats by the texture's wrap mode.
            x = Mathf.Clamp(x, 0, _width - 1);
            y = Mathf.Clamp(y, 0, _height - 1);
            return _pixels[y * _width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= _width || y >= _height) return;
            _pixels[y * _width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != _pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, _pixels, colors.Length);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void Apply() { Apply(true, false); }
        public void Apply(bool updateMipmaps) { Apply(updateMipmaps, false); }
        /// <summary>
        /// Nothing is uploaded or mipmapped and both flags are ignored, unlike Unity, which copies
        /// the pixels to the GPU; the call only counts into Applied.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { Applied++; }

        internal int Applied { get; private set; }

        public bool Resize(int width, int height)
        {
            _width = width;
            _height = height;
            _pixels = new Color[width * height];
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var src = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, src != null ? src.Pixels.GetPixel((int)source.x + x, (int)source.y + y) : Color.clear);
        }
    }
}
