using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.Presentation;
using com.solvovel.aftermath.gameconfig.model.game.transport;
using Google.Protobuf;
using MetaServer;
using UnityEngine;
using UnityWeld.Binding;
using Object = UnityEngine.Object;

namespace Tests.Host
{
    /// <summary>
    /// What the host tests share: the stand-in meta server run in-process, a data folder of the test's own, the first
    /// start's taps, and a run of the host program from its start on that folder.
    /// </summary>
    public sealed class HostSession : IDisposable
    {
        /// <summary>A new account's first start: the character, then the name, to the main window.</summary>
        public static readonly string[] FirstStart =
        {
            "1 CharacterSelectionWindow.Confirm",
            "1 PlayerNameChoosingWindow.PlayerName=Tester",
            "1 PlayerNameChoosingWindow.OnTextChanged",
            "1 PlayerNameChoosingWindow.ConfirmPlayerName"
        };

        /// <summary>The first start's taps, then <paramref name="taps"/>.</summary>
        public static IEnumerable<string> FirstStartThen(params string[] taps)
        {
            return FirstStart.Concat(taps);
        }

        public readonly string Data = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));

        public HostSession()
        {
            // A world another test left (its project context, its endpoint) must not be the one this start joins.
            EngineLoop.Reset();
            Server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());
            Server.Start();
            Directory.CreateDirectory(Data);
        }

        private LocalSimulationConfig _localConfig;
        private byte[] _shippedCommonConfig;

        public MetaServerHost Server { get; private set; }

        /// <summary>The open window's view model of that type, if any.</summary>
        public static T OpenViewModel<T>() where T : class
        {
            return Object.FindObjectsOfType<View>()
                .Select(v => v.GetComponent<IViewModelProvider>())
                .Where(p => p != null)
                .Select(p => p.GetViewModel() as T)
                .FirstOrDefault(vm => vm != null);
        }

        /// <summary>
        /// The shipped local match lasts a minute of the host's paced frames: the loaded config (the object the match
        /// scene's installer is given) gets a match of <paramref name="seconds"/> here, and its own bytes back in Dispose.
        /// </summary>
        public void ShortenLocalMatch(int seconds)
        {
            Application.SetDataPaths(Data, null, Path.Combine(AppContext.BaseDirectory, "Resources"));
            _localConfig = Resources.Load<LocalSimulationConfig>("LocalSimulationConfig");
            _shippedCommonConfig = _localConfig.CommonConfig;
            GameServerConfig gameConfig;
            using (var unzip = new GZipStream(new MemoryStream(_shippedCommonConfig), CompressionMode.Decompress))
                gameConfig = GameServerConfig.Parser.ParseFrom(unzip);
            gameConfig.Settings.Single(s => s.Name == "Match.DurationSeconds").Value = seconds.ToString();
            var zipped = new MemoryStream();
            using (var zip = new GZipStream(zipped, CompressionMode.Compress, true))
                gameConfig.WriteTo(zip);
            _localConfig.CommonConfig = zipped.ToArray();
        }

        /// <summary>The same server again on its port, over the accounts it held (a restart of the service).</summary>
        public void RestartServer()
        {
            Server = new MetaServerHost(Server.Port, Server.State);
            Server.Start();
        }

        /// <summary>Runs the host from its start with <paramref name="taps"/>; the run ends (the player quits) once
        /// <paramref name="done"/> holds, at <paramref name="until"/>'s window or after <paramref name="frames"/>; a development
        /// build if <paramref name="development"/>, with <paramref name="platformUser"/> offered by the device's sign-in.</summary>
        public global::Host.Program.Screen Run(TextWriter output, IEnumerable<string> taps, Func<global::Host.Program.Screen, bool> done,
            int frames = 1200, bool? local = null, string until = null, bool development = false, string platformUser = null)
        {
            var input = Path.Combine(Data, "input-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(input, taps);
            return global::Host.Program.Run(new global::Host.Program.Options
            {
                Meta = Server.Endpoint,
                Local = local,
                Frames = frames,
                Until = until,
                InputFile = input,
                DataFolder = Data,
                DevelopmentBuild = development,
                PlatformUser = platformUser,
                OnFrame = screen =>
                {
                    if (done != null && done(screen)) Application.Quit();
                }
            }, output);
        }

        public void Dispose()
        {
            if (_localConfig != null) _localConfig.CommonConfig = _shippedCommonConfig;
            EngineLoop.Reset();
            Server.Dispose();
            PS.Auth.Auth.SetAvailableUser(null);
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
        }
    }
}
