// Stand-in for the game engine's UnityEngine.Application (no registry serves the engine).
// Host API: Application.SetDataPaths(persistentDataPath, streamingAssetsPath, resourcesRoot) points the data folders
// somewhere else (any argument left null keeps its value). Defaults, under AppContext.BaseDirectory:
// "Resources" (Resources.Load), "PersistentData" (persistentDataPath, PlayerPrefs), "StreamingAssets".
// Application.OpenedUrls records what OpenURL was asked to open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the data folder paths that SetDataPaths changes (also calling PlayerPrefs.Forget);
    /// most other members are plain stored values.
    /// </summary>
    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        private static string _streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        private static string _resourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        public static readonly List<string> OpenedUrls = new List<string>();

        public static void SetDataPaths(string persistentDataPath, string streamingAssetsPath = null, string resourcesRoot = null)
        {
            if (persistentDataPath != null) _persistentDataPath = persistentDataPath;
            if (streamingAssetsPath != null) _streamingAssetsPath = streamingAssetsPath;
            if (resourcesRoot != null) _resourcesRoot = resourcesRoot;
            PlayerPrefs.Forget();
        }

        public static string ResourcesRoot { get { return _resourcesRoot; } }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
        }

        public static string streamingAssetsPath { get { return _streamingAssetsPath; } }
        /// <summary>
        /// Gives the program's base folder, whereas Unity gives the player's data folder.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.client";
        public static string productName { get; set; } = "Game";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform { get; set; } =
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only records the URL; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); }

        public static void Quit() { EngineLoop.Quit(); }
        /// <summary>
        /// The exit code is ignored here, whereas Unity makes it the process exit code.
        /// </summary>
        public static void Quit(int exitCode) { EngineLoop.Quit(); }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }

        internal static void RaiseLog(string message, LogType type)
        {
            var trace = type == LogType.Exception || type == LogType.Error ? Environment.StackTrace : "";
            logMessageReceived?.Invoke(message, trace, type);
            logMessageReceivedThreaded?.Invoke(message, trace, type);
        }
    }
}
