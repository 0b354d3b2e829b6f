using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Presentation.ViewModels.Hints;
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
    /// The in-match hints of a local match through the host: the meta server's config sends the move hint, the menu
    /// adapts it, the match shows it on the HUD while the player stands, hides it once the player has moved a while,
    /// and the match's end marks the tutorial data as played.
    /// </summary>
    public sealed class MatchHintsHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public MatchHintsHostTests()
        {
            _host.ShortenLocalMatch(7);
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void TheMoveHintShowsWhileThePlayerStandsAndGoesOnceItMoves()
        {
            var output = new StringWriter();
            var log = new List<string>();
            string shownId = null, shownDescription = null, shownText = null;
            int shownAt = -1, steeredAt = -1, goneAt = -1, frame = 0;
            bool? wasInMatch = null;
            string goneId = "-";

            _host.Run(output, HostSession.FirstStartThen("1 MainWindow.FindMatch"), s =>
            {
                frame++;
                // The match over, back in the menu: what the match left in the tutorial data.
                if (goneAt > 0 && SceneManager.GetActiveScene().name == "LauncherScene")
                {
                    wasInMatch = ProjectContext.Instance.Container.Resolve<StorageHintData>().WasInMatch;
                    return true;
                }
                if (goneAt > 0) return false;
                var match = Object.FindObjectsOfType<SceneContext>().FirstOrDefault(c => c.Container.HasBinding<IFiniteStateMachine>());
                var state = match != null ? match.Container.Resolve<IFiniteStateMachine>().CurrentState : null;
                if (state == null || state.GetType().Name != "InGameplayState") return false;

                var hint = HostSession.OpenViewModel<UiHintViewModel>();
                if (hint == null) return false;
                log.Add(frame + " " + hint.IsVisible + " " + hint.HintId);
                if (shownAt < 0 && hint.IsVisible)
                {
                    // The player has stood still since the start: the move hint, with its text.
                    shownAt = frame;
                    shownId = hint.HintId;
                    shownDescription = hint.Description;
                    shownText = hint.LocalizationService.GetString(hint.Description);
                }
                // A second later the player pushes the stick: the hint goes once it has moved a while.
                if (shownAt > 0 && steeredAt < 0 && frame > shownAt + 60)
                {
                    HostSession.OpenViewModel<HudScreen>().LeftJoyistickDirection = new Vector2(1f, 0f);
                    steeredAt = frame;
                }
                if (steeredAt > 0 && !hint.IsVisible)
                {
                    goneAt = frame;
                    goneId = hint.HintId;
                }
                return false;
            }, 1800, true);

            Assert.True(shownAt > 0, "no hint showed: " + string.Join(", ", log.Take(5)));
            Assert.Equal("move", shownId);
            Assert.Equal("hint_move", shownDescription);
            Assert.Equal("Move with the left stick", shownText);
            Assert.True(goneAt > steeredAt && goneAt - steeredAt < 150, "the hint stayed after the player moved: " + steeredAt + " -> " + goneAt);
            Assert.Null(goneId);
            Assert.True(wasInMatch, "the match left no mark in the tutorial data");
        }
    }
}
