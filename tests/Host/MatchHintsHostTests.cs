using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions;
using Aftermath.Client.GamePlay.Hints.ConfigParser;
using Aftermath.Client.GamePlay.Hints.ConfigParser.Converters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Presentation.ViewModels.Hints;
using Aftermath.ClientConfigs.Hints;
using ClientMetaConfig = com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfig;
using MetaServer;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Common.Utils.StateMachine;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Tests.Host
{
    /// <summary>
    /// The in-match move hint of local matches through the host: the meta server's config sends it, a match shows it
    /// on the HUD while the player stands and hides it once the player has moved a while, and each finished match
    /// counts one played match in the tutorial data the meta server keeps, until the hint's mastery count is reached.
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
        public void TheMoveHintShowsInEachMatchUntilTheConfiguredNumberOfMatchesIsPlayed()
        {
            // A short hints config: the move hint is mastered after two played matches.
            const int mastered = 2;
            _host.Server.State.Balance.hints.Single(h => h.id == "move").mastery.@params["minCount"] = mastered.ToString();
            var output = new StringWriter();
            var shown = new List<bool>();
            string shownText = null;
            int shownAt = -1, steeredAt = -1, goneAt = -1, frame = 0;
            SceneContext match = null;
            Func<int, Func<global::Host.Program.Screen, bool>> playUntilResults = results => s =>
            {
                frame++;
                var context = Object.FindObjectsOfType<SceneContext>().FirstOrDefault(c => c.Container.HasBinding<IFiniteStateMachine>());
                if (context != null && context != match) shown.Add(false);
                match = context ?? match;
                var hint = HostSession.OpenViewModel<UiHintViewModel>();
                if (hint != null && hint.IsVisible && hint.HintId == "move")
                {
                    shown[shown.Count - 1] = true;
                    if (shownAt < 0)
                    {
                        shownAt = frame;
                        shownText = hint.LocalizationService.GetString(hint.Description);
                    }
                }
                // In the first match, a second after the hint showed, the player pushes the stick: the hint goes.
                if (shownAt > 0 && steeredAt < 0 && frame > shownAt + 60)
                {
                    HostSession.OpenViewModel<HudScreen>().LeftJoyistickDirection = new Vector2(1f, 0f);
                    steeredAt = frame;
                }
                if (steeredAt > 0 && goneAt < 0 && hint != null && !hint.IsVisible) goneAt = frame;
                return s.Opened.Count(w => w == "MatchResultsWindow") == results && s.Open.Contains("MainWindow");
            };
            var matches = Enumerable.Repeat(new[] { "1 MainWindow.FindMatch", "1 MatchResultsWindow.OnClick" }, mastered).SelectMany(t => t);

            _host.Run(output, HostSession.FirstStart.Concat(matches), playUntilResults(mastered), 4000, true);
            // The game starts again on this device: the played matches come back from the meta server's tutorial data.
            EngineLoop.Reset();
            _host.Run(output, matches.Take(2), playUntilResults(1), 2000, true);

            Assert.Equal("Move with the left stick", shownText);
            Assert.True(goneAt > steeredAt && goneAt - steeredAt < 150, "the hint stayed after the player moved: " + steeredAt + " -> " + goneAt);
            Assert.Equal(Enumerable.Repeat(true, mastered).Append(false), shown);
        }

        /// <summary>The hints the client builds from the meta server's config as it stands.</summary>
        private List<IHint> AdaptedHints()
        {
            IConditionsInfoCollector collector = new ConditionsInfoCollector(new ConverterProvider(ConverterProvider.Default()));
            var adapter = new MetaHintsConfigToGameHintsAdapter(collector.Collect(), Resources.Load<HintsConfig>("HintsConfig"), new StorageHintData());
            return adapter.Adapt(ClientMetaConfig.Parser.ParseFrom(_host.Server.State.Balance.BuildClientConfig()));
        }

        [Fact]
        public void AConditionTheClientDoesNotKnowLeavesTheOtherHintsBuilt()
        {
            // A newer meta server names a condition this client has not got.
            _host.Server.State.Balance.hints.Single(h => h.id == "move").appearance.and[1] = new BalanceData.HintExpressionData
            {
                condition = "PlayerNotSprinted", @params = { ["minTime"] = "2" }
            };

            var hints = AdaptedHints();

            Assert.Equal(new[] { "move", "reload" }, hints.Select(h => h.Id));
            Assert.IsType<AfterTimeMatchStartedCondition>(hints[0].AppearanceConditions.Conditions.Single());
        }

        [Fact]
        public void ACertainNumberPlaysConditionWithOnlyItsCountIsBuilt()
        {
            _host.Server.State.Balance.hints.Single(h => h.id == "move").appearance = new BalanceData.HintExpressionData
            {
                condition = "CertainNumberPlays", @params = { ["reachCount"] = "2" }
            };

            var move = AdaptedHints().Single(h => h.Id == "move");

            Assert.IsType<CertainNumberPlaysCondition>(move.AppearanceConditions.Conditions.Single());
        }
    }
}
