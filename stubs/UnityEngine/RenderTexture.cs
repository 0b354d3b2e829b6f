// Stand-in for the game engine's UnityEngine.RenderTexture: a render target that keeps its size and format;
// nothing is rendered into it (no registry serves the engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> Pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            _width = width;
            _height = height;
            this.depth = depth;
            this.format = format;
            Pixels = new Texture2D(width, height);
        }

        internal Texture2D Pixels;

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool isCreated { get; private set; }

        public bool Create() { isCreated = true; return true; }
        public void Release() { isCreated = false; }
        public void DiscardContents() { }

        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            var found = Pool.Find(t => t.width == width && t.height == height && t.depth == depthBuffer && t.format == format);
            if (found != null)
            {
                Pool.Remove(found);
                return found;
            }
            return new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
        }

        /// <summary>
        /// Released textures stay in the pool for good, where Unity frees temporaries that go
        /// unused for a few frames.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !Pool.Contains(temp)) Pool.Add(temp);
        }
    }
}
