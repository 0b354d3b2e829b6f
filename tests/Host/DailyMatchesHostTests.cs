using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Host
{
    /// <summary>
    /// The daily matches window opened from the main window, through the host program's own set-up, against the
    /// stand-in meta server run in-process: the day's progress towards the daily chest, and its reset at the time the
    /// server names.
    /// </summary>
    public sealed class DailyMatchesHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void TheWindowShowsTheDaysMatchesAndStartsAgainWhenTheDayIsOver()
        {
            _host.Run(new StringWriter(), HostSession.FirstStart, s => s.Open.Contains("MainWindow"));
            // The day's three matches are played (the balance's daily chest wants three).
            var character = _host.Server.State.Accounts.Values.Single().Characters.Single();
            character.DailyGamesPlayed = 3;

            // The game starts again, and the day ends six seconds after its loader shows: the window shows the day
            // done, then, once the day is over, the account read back.
            EngineLoop.Reset();
            var output = new StringWriter();
            var screen = _host.Run(output, new[] { "1 MainWindow.OpenDailyMatchesWindow" }, s =>
            {
                if (s.Opened.Count == 2 && s.Opened[1] == "LoaderWindow") character.DailyReset = DateTime.UtcNow.AddSeconds(6);
                return s.Open.Contains("DailyMatchesWindow") && output.ToString().Contains("shows DailyMatchesWindow");
            });

            Assert.Equal("DailyMatchesWindow", screen.Opened.Last());
            Assert.DoesNotContain("MainWindow", screen.Open);
            var lines = output.ToString().Split('\n');
            var opened = lines.Single(l => l.Contains("open  DailyMatchesWindow"));
            // One point a match up to the chest's three; the chest stands on the third, reached, and the account's
            // starter chest of that kind can be opened from it.
            Assert.Contains("ProgressMaxValue=3, Progress=3, LftBorderFilled=True, RhtBorderFilled=True", opened);
            Assert.Matches(@"DayProgressViewModels=\[\{ContentVisible=False[^}]*\}, \{ContentVisible=False[^}]*\}, \{ContentVisible=True, ChestOpeningEnabled=True, NoChests=False, ChestIcon=box_common, ItemCount=2\}\]", opened);
            var reset = lines.Last(l => l.Contains("shows DailyMatchesWindow"));
            Assert.Contains("ProgressMaxValue=3, Progress=0, LftBorderFilled=False, RhtBorderFilled=False", reset);
            Assert.Contains("ContentVisible=True, ChestOpeningEnabled=False, NoChests=False, ChestIcon=box_common, ItemCount=2", reset);
            Assert.Equal(0, character.DailyGamesPlayed);
        }

        /// <summary>The main window's entry for what is not there yet (the coming soon window) opens over it and closes.</summary>
        [Fact]
        public void TheComingSoonWindowOpensOverTheMainWindowAndCloses()
        {
            var output = new StringWriter();
            var screen = _host.Run(output, HostSession.FirstStartThen("1 MainWindow.ComingSoon", "1 ComingSoonWindow.Close"),
                s => s.Opened.Contains("ComingSoonWindow") && !s.Open.Contains("ComingSoonWindow"));

            Assert.Equal(new[] { "MainWindow", "ComingSoonWindow" }, screen.Opened.Skip(screen.Opened.Count - 2));
            Assert.Equal(new[] { "MainWindow" }, screen.Open);
            Assert.DoesNotContain("close MainWindow", output.ToString());
        }
    }
}
