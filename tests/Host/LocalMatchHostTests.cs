using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Common.Utils.StateMachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests.Host
{
    /// <summary>
    /// A local match played to its end through the host program's own set-up, against the stand-in meta server run
    /// in-process: the first start finds a match, the match scene and its local simulation run, the player steers,
    /// the bots fight, and the match's end fills the results and asks for the menu scene.
    /// </summary>
    public sealed class LocalMatchHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public LocalMatchHostTests()
        {
            _host.ShortenLocalMatch(6);
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void TheLocalMatchPlaysToItsEndThenTheResultsLeadBackToTheMainWindow()
        {
            var output = new StringWriter();
            var states = new List<string>();
            var scenes = new List<string>();
            var firstPositions = new Dictionary<AvatarView, Vector3>();
            var moved = new HashSet<AvatarView>();
            AvatarView local = null;
            Vector3? steeredFrom = null;
            float steeredBy = 0f;
            int killLogShown = 0;
            bool steering = false;
            MatchResultsModel results = null;
            bool resultsWaiting = false;

            var screen = _host.Run(output, HostSession.FirstStartThen("1 MainWindow.FindMatch", "1 MatchResultsWindow.OnClick"), s =>
            {
                string scene = SceneManager.GetActiveScene().name;
                if (scenes.Count == 0 || scenes[scenes.Count - 1] != scene) scenes.Add(scene);

                var match = Object.FindObjectsOfType<SceneContext>().FirstOrDefault(c => c.Container.HasBinding<IFiniteStateMachine>());
                var state = match != null ? match.Container.Resolve<IFiniteStateMachine>().CurrentState : null;
                if (state != null && (states.Count == 0 || states[states.Count - 1] != state.GetType().Name))
                    states.Add(state.GetType().Name);

                // The player pushes the move stick to the right once the HUD shows.
                var hud = HostSession.OpenViewModel<HudScreen>();
                if (hud != null)
                {
                    if (!steering && state != null && state.GetType().Name == "InGameplayState")
                    {
                        hud.LeftJoyistickDirection = new Vector2(1f, 0f);
                        steering = true;
                    }
                    killLogShown = Math.Max(killLogShown, hud.KillLogViewModel.KillLogMsgViewModels.Count);
                }

                foreach (var view in Object.FindObjectsOfType<AvatarView>())
                {
                    if (view.IsLocalPlayer)
                    {
                        local = view;
                        if (steering && steeredFrom == null) steeredFrom = view.Transform.position;
                        if (steeredFrom != null) steeredBy = Math.Max(steeredBy, view.Transform.position.x - steeredFrom.Value.x);
                    }
                    Vector3 first;
                    if (!firstPositions.TryGetValue(view, out first)) firstPositions[view] = view.Transform.position;
                    else if ((view.Transform.position - first).magnitude > 1f) moved.Add(view);
                }

                // Back in the menu: what the match left for it.
                if (scene == "LauncherScene" && scenes.Contains("Map01") && results == null)
                {
                    results = ProjectContext.Instance.Container.Resolve<MatchResultsModel>();
                    resultsWaiting = ProjectContext.Instance.Container.Resolve<SessionModel>().MatchResultsWaiting;
                }
                // The results viewed, the main window again.
                if (results != null && s.Opened.Count > 0 && s.Opened[s.Opened.Count - 1] == "MainWindow") EngineLoop.QuitRequested = true;
                return false;
            }, 2400, true);

            Assert.Equal(new[] { "LauncherScene", "Map01", "LauncherScene" }, scenes.SkipWhile(n => n != "LauncherScene").ToArray());
            Assert.Contains("InGameplayState", states);
            Assert.True(states.IndexOf("InGameplayState") < states.IndexOf("MatchResultsState"), string.Join(", ", states));
            Assert.Contains("HudScreen", screen.Opened);
            // Six avatars (the player and five bots) got views, and they moved: the player's by the stick, the bots' by
            // their own play.
            Assert.True(firstPositions.Count >= 6, firstPositions.Count + " avatar views");
            Assert.NotNull(local);
            Assert.True(steeredBy > 1f, "the player's avatar went " + steeredBy + " to the right");
            Assert.True(moved.Count(v => !v.IsLocalPlayer) > 0, "no bot's view moved");
            Assert.True(killLogShown > 0, "no kill in the kill log");
            Assert.NotNull(results);
            Assert.NotNull(results.Character);
            Assert.True(resultsWaiting);
            Assert.Equal(new[] { "MatchResultsWindow", "MainWindow" }, screen.Opened.Skip(screen.Opened.LastIndexOf("MatchResultsWindow")));
            Assert.True(screen.Frames < 2400, "the match did not end in time");
        }
    }
}
