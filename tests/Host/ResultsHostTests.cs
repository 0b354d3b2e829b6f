using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Models;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Presentation.ViewModels.Windows.Matches;
using MetaServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The menu's post-combat flow through the host program, against the stand-in meta server run in-process: a first
    /// start finds a match, the match's end is handed on as the match scene leaves it (results waiting in the project's
    /// models, the launcher scene loaded again), and the menu shows the results, the level up and the main window.
    /// </summary>
    public sealed class ResultsHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();
        private readonly ITestOutputHelper _log;

        public ResultsHostTests(ITestOutputHelper log)
        {
            _log = log;
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        /// <summary>
        /// Stands in for the match (its start hides the match-found screen) and its end (MatchResultsState, then
        /// LeaveMatchState's LeaveGameplay -> LeaveMatch -> LoadLevelCommand): once the match scene is up, it leaves in
        /// the project's models what the results state leaves and loads the launcher scene.
        /// </summary>
        private static void EndMatch(string gameId)
        {
            DiContainer project = ProjectContext.Instance.Container;
            // The match's first game state hid the match-found screen (MatchFoundPresenter).
            project.Resolve<MatchFoundScreen>().Hide();
            var session = project.Resolve<SessionModel>();
            var results = project.Resolve<MatchResultsModel>();
            // The results state reads the game id from the game server's rule book; the meta server's id of the game
            // is the one matchmaking gave the client (MatchInfo.ApplicationName).
            results.GameId = gameId ?? project.Resolve<MatchInfo>().ApplicationName;
            results.Score = new MatchScore
            {
                Teammates = new Dictionary<uint, PlayerScore>(),
                Opponents = new Dictionary<uint, PlayerScore>(),
                Players = new Dictionary<uint, PlayerInfo>()
            };
            results.Character = session.Character;
            session.MatchResultsWaiting = true;
            SceneManager.LoadScene("LauncherScene");
        }

        /// <summary>
        /// A first start that finds a match; the match's end is handed on; the results window is tapped (OnClick) once
        /// it is done loading the rewards, as a player waits for them; then the taps after the match, until a window
        /// opens or, with none given, until the last of them has closed its window (and the answers it asked for came).
        /// </summary>
        private global::Host.Program.Screen Play(string gameId, string until, StringWriter output, params string[] afterMatch)
        {
            bool ended = false, viewed = false;
            int closedAt = -1, inMatch = 0;
            string last = afterMatch.Length > 0 ? afterMatch.Last().Split(' ')[1].Split('.')[0] : null;
            return _host.Run(output, HostSession.FirstStartThen("1 MainWindow.FindMatch").Concat(afterMatch), screen =>
            {
                // The match goes on for half a second of its own before it ends.
                if (SceneManager.GetActiveScene().name == "Map01") inMatch++;
                if (!ended && inMatch > 30)
                {
                    ended = true;
                    EndMatch(gameId);
                }
                if (!viewed && screen.Open.Contains("MatchResultsWindow"))
                {
                    var results = UnityEngine.Object.FindObjectsOfType<SceneContext>().Single().Container.Resolve<MatchResultsWindow>();
                    if (!results.IsRewardsLoading)
                    {
                        viewed = true;
                        output.WriteLine("frame " + screen.Frames + ": tap MatchResultsWindow.OnClick");
                        results.OnClick();
                    }
                }
                if (last != null && closedAt < 0 && screen.Opened.Contains(last) && !screen.Open.Contains(last)) closedAt = screen.Frames;
                if (closedAt >= 0 && screen.Frames >= closedAt + 30) EngineLoop.QuitRequested = true;
                return false;
            }, 1500, false, until);
        }

        private static string Line(string output, string what)
        {
            return output.Split('\n').Last(l => l.Contains(what));
        }

        private static int Frame(string line)
        {
            return int.Parse(line.Substring(6, line.IndexOf(':') - 6));
        }

        [Fact]
        public void FirstMatchShowsRewardsLevelsUpAndGoesBackToTheMainWindow()
        {
            var output = new StringWriter();
            var screen = Play(null, null, output, "1 LevelUpWindow.Accept", "1 LeagueUpWindow.Close");
            string text = output.ToString();
            _log.WriteLine(text);

            Assert.Equal(new[] { "MatchFoundScreen", "MatchResultsWindow", "LevelUpWindow", "MainWindow", "LeagueUpWindow" },
                screen.Opened.Where(w => w != "SplashWindow" && w != "LoaderWindow").SkipWhile(w => w != "MatchFoundScreen"));
            // The results show the game's rewards as the balance sets them: experience and league points.
            string results = Line(text, "MatchResultsWindow {");
            Assert.Contains("IsRewardsLoading=False", results);
            Assert.Contains("IsRewardsUnavaliable=False", results);
            Assert.Contains("Increment=100", results);
            Assert.Contains("LeaguePoints=100", results);
            // The level up shows level 2 and its stats; accepting it goes back to the main window at the new level.
            Assert.Contains("Level=2", Line(text, "LevelUpWindow {"));
            Assert.Contains("Value=88, Delta=8", Line(text, "LevelUpWindow {"));
            Assert.Contains("Level=2, IsLastLevel=False, Experience=100, XpToNextLevel=250", Line(text, "open  MainWindow"));
            // A first match goes up a league as well: the main window shows it and opens the league-up window.
            Assert.Contains("IsLeagueChanged=True", Line(text, "open  MainWindow"));
            Assert.Contains("LeagueName=\"league_Silver\"", Line(text, "LeagueUpWindow {"));
            // Closing it acknowledges the change: the new league's box joins the start box and the level's box.
            Assert.Equal("MainWindow", screen.Open.Single());
            Assert.Contains("LootBoxCount=3", Line(text, "MainWindow {"));
            Assert.Contains("IsLeagueChanged=False", Line(text, "MainWindow {"));
            Assert.Equal(3, _host.Server.State.Accounts.Values.Single(a => a.Name == "Tester").LootBoxes["Common"]);
            MetaState.CharacterState character = _host.Server.State.AllCharacters().Single();
            Assert.Equal(2, character.Level);
            Assert.Equal(2, character.AcknowledgedLevel);
            Assert.Equal(100, character.RankPoints);
        }

        [Fact]
        public void ResultsOfAGameTheMetaServerDoesNotKnowTimeOutAsUnavailableAndTheLevelUpStillFollows()
        {
            var output = new StringWriter();
            // The results poll the meta server until the post-combat config's timeout, then show the rewards as
            // unavailable; the player goes on, and the level up of the game the server did count still shows.
            var screen = Play("game-unknown", "LevelUpWindow", output);
            string text = output.ToString();
            _log.WriteLine(text);

            Assert.Equal("LevelUpWindow", screen.Opened.Last());
            string results = Line(text, "MatchResultsWindow {");
            Assert.Contains("IsRewardsLoading=False, IsRewardsUnavaliable=True, RewardViewModels=[]", results);
            // PostCombatConfig: 3 s (180 frames at the host's pace) of polling, one attempt a second.
            Assert.InRange(Frame(results) - Frame(Line(text, "open  MatchResultsWindow")), 120, 400);
        }
    }
}
