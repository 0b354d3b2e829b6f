using System;
using System.IO;
using System.Linq;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using MetaServer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The leagues from the main window through the host program, against the stand-in meta server run in-process
    /// that already holds other players: the player's league with its places, the global top, back to the main window.
    /// </summary>
    public sealed class LeaguesHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();
        private readonly ITestOutputHelper _log;

        public LeaguesHostTests(ITestOutputHelper log)
        {
            _log = log;
            Player("Anna", "Medic", 40);
            Player("Boris", "Stalker", 20);
            Player("Clara", "Medic", 150);
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        private void Player(string name, string classId, int rankPoints)
        {
            MetaState.Account account = _host.Server.State.CreateAccount();
            account.Name = name;
            account.Characters.Add(new MetaState.CharacterState { Id = _host.Server.State.NewNumber(), ClassId = classId, RankPoints = rankPoints });
        }

        private static string[] Places(System.Collections.Generic.IEnumerable<LeaguePlayer> players)
        {
            return players.Select(p => p.Position + " " + p.Name + " " + p.ScorePoints + (p.IsCurrentPlayer ? " (you)" : "")).ToArray();
        }

        private static string Line(string output, string what)
        {
            return output.Split('\n').Last(l => l.Contains(what));
        }

        [Fact]
        public void MainWindowShowsThePlayersLeagueWithItsPlacesAndTheGlobalTop()
        {
            var output = new StringWriter();
            int closedAt = -1;
            bool closing = false;
            // Closes the leagues window once it shows the global top (CloseWindow), and stops a few frames after.
            var screen = _host.Run(output, HostSession.FirstStartThen("1 MainWindow.ShowLeaguesWindow", "1 LeaguesWindow.OpenGlobalLeague"), shown =>
            {
                if (!closing && shown.Open.Contains("LeaguesWindow"))
                {
                    var leagues = UnityEngine.Object.FindObjectsOfType<SceneContext>().Single().Container.Resolve<LeaguesWindow>();
                    if (leagues.IsGlobalLeagueActive)
                    {
                        closing = true;
                        output.WriteLine("frame " + shown.Frames + ": tap LeaguesWindow.CloseWindow");
                        leagues.CloseWindow();
                    }
                }
                if (closedAt < 0 && shown.Opened.Contains("LeaguesWindow") && !shown.Open.Contains("LeaguesWindow")) closedAt = shown.Frames;
                if (closedAt >= 0 && shown.Frames >= closedAt + 10) EngineLoop.QuitRequested = true;
                return false;
            }, 1500, false);
            string text = output.ToString();
            _log.WriteLine(text);

            // The main window opens the player's league, then the global top; closing goes back to the main window.
            Assert.Equal(new[] { "MainWindow", "LeaguesWindow" }, screen.Opened.SkipWhile(w => w != "MainWindow"));
            Assert.Contains("close LeaguesWindow", text);
            Assert.Equal("MainWindow", screen.Open.Single());
            string myLeague = Line(text, "open  LeaguesWindow");
            Assert.Contains("CurrentLeagueTitle=\"league_Bronze\", CurrentPoints=0", myLeague);
            Assert.Contains("IsNextLeagueExist=True, NextLeagueTitle=\"league_Silver\", NextLeaguePoints=100", myLeague);
            Assert.Contains("IsMyLeagueActive=True", myLeague);
            Assert.Contains(text.Split('\n'), l => l.Contains("shows LeaguesWindow") && l.Contains("IsMyLeagueActive=False, IsGlobalLeagueActive=True"));
            Assert.Contains("IsLeagueViewed=True", Line(text, "MainWindow {"));

            // The places the windows list: the Bronze league's players, then everyone's top, by league points.
            DiContainer scene = UnityEngine.Object.FindObjectsOfType<SceneContext>().Single().Container;
            Assert.Equal(new[] { "1 Anna 40", "2 Boris 20", "3 Tester 0 (you)" }, Places(scene.Resolve<MyLeagueModel>().Players));
            Assert.Equal(new[] { "1 Clara 150", "2 Anna 40", "3 Boris 20", "4 Tester 0 (you)" }, Places(scene.Resolve<GlobalLeagueModel>().Players));
        }
    }
}
