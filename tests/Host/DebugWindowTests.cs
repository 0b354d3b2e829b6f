using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Host
{
    /// <summary>
    /// A development build from the host's start: the debug-only installers join, the console variable that shows the
    /// debug window (set as the console's overlay does) opens it in the menu and its close button closes it, and in a
    /// local match the gameplay debug window opens as the match starts and closes on its hide signal, and the console
    /// variable shows and hides the debug window there too.
    /// </summary>
    public sealed class DebugWindowTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void ADevelopmentBuildsConsoleVariableShowsTheDebugWindowAndTheMatchsHideSignalClosesItsOwn()
        {
            var screen = _host.Run(new StringWriter(), HostSession.FirstStartThen(
                    "1 cvar DebugWindowVisible=1",
                    "1 DebugWindow.Close",
                    "1 MainWindow.FindMatch",
                    "1 GameplayDebugWindow.UpdateCharts",
                    "1 signal HideGameplayDebugWindowSignal",
                    "1 cvar DebugWindowVisible=1",
                    "1 cvar DebugWindowVisible=0"),
                s => s.Opened.Count(w => w == "DebugWindow") == 2 && !s.Open.Contains("DebugWindow"),
                local: true, development: true);

            Assert.Equal(2, screen.Opened.Count(w => w == "DebugWindow"));
            Assert.Contains("GameplayDebugWindow", screen.Opened);
            Assert.DoesNotContain("DebugWindow", screen.Open);
            Assert.DoesNotContain("GameplayDebugWindow", screen.Open);
            Assert.Contains("HudScreen", screen.Open);
        }
    }
}
