// Stand-in for the game engine's UnityEngine.Graphics: there is no GPU, so the calls are only recorded
// (Graphics.Recorded) and do nothing else (no registry serves the engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        internal static readonly List<string> Recorded = new List<string>();

        public static void Blit(Texture source, RenderTexture dest) { Recorded.Add("Blit"); }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Recorded.Add("Blit " + (mat != null ? mat.name : "")); }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { Recorded.Add("Blit " + (mat != null ? mat.name : "") + " " + pass); }

        public static void ExecuteCommandBuffer(Rendering.CommandBuffer buffer)
        {
            Recorded.Add("ExecuteCommandBuffer " + buffer.name + " (" + buffer.Commands.Count + ")");
        }
    }
}
