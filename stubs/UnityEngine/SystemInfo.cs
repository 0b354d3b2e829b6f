// Stand-in for the game engine's UnityEngine.SystemInfo: this machine as a device with a capable GPU (no registry serves the engine).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }
}
