using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MetaServer;
using UnityEngine;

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

        public MetaServerHost Server { get; private set; }

        /// <summary>The same server again on its port, over the accounts it held (a restart of the service).</summary>
        public void RestartServer()
        {
            Server = new MetaServerHost(Server.Port, Server.State);
            Server.Start();
        }

        /// <summary>Runs the host from its start with <paramref name="taps"/>; the run ends (the player quits) once
        /// <paramref name="done"/> holds, at <paramref name="until"/>'s window or after <paramref name="frames"/>.</summary>
        public global::Host.Program.Screen Run(TextWriter output, IEnumerable<string> taps, Func<global::Host.Program.Screen, bool> done,
            int frames = 1200, bool? local = null, string until = null)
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
                OnFrame = screen =>
                {
                    if (done != null && done(screen)) Application.Quit();
                }
            }, output);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Server.Dispose();
            PS.Auth.Auth.SetAvailableUser(null);
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
        }
    }
}
