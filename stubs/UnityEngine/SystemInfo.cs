// Stand-in for the game engine's UnityEngine.SystemInfo: this machine as a device with a capable GPU (no registry serves the engine).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }
}
