using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions;
using Aftermath.Client.GamePlay.Hints.CondtionGroups;
using Aftermath.Client.Services.LocalStorage;
using Aftermath.Client.Services.Tutorial;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The tutorial window opened from the main window, and the hints the menu builds from the meta server's config and
    /// keeps in the server's tutorial storage, through the host program's own set-up, against the stand-in meta server
    /// run in-process.
    /// </summary>
    public sealed class TutorialHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void TheTutorialStepsThroughItsSlidesAndStaysViewed()
        {
            var output = new StringWriter();
            var slides = new List<string>();
            var screen = _host.Run(output, HostSession.FirstStartThen(
                "1 MainWindow.OpenTutorialWindow",
                "1 TutorialWindow.ShowNextSlide",
                "1 TutorialWindow.ShowNextSlide",
                "1 TutorialWindow.ShowPrevSlide",
                "1 TutorialWindow.Close"), s =>
            {
                // The slide the window mounts at its slide point.
                var point = GameObject.Find("TutorialSlide");
                var slide = point != null && point.transform.childCount > 0 ? point.transform.GetChild(point.transform.childCount - 1).name : null;
                if (slide != null && (slides.Count == 0 || slides.Last() != slide)) slides.Add(slide);
                return s.Opened.Contains("TutorialWindow") && s.Open.Contains("MainWindow");
            });

            Assert.Equal(new[] { "MainWindow", "TutorialWindow", "MainWindow" }, screen.Opened.Skip(screen.Opened.Count - 3));
            var lines = output.ToString().Split('\n');
            Assert.Contains("IsTutorialViewed=False", lines.First(l => l.Contains("open  MainWindow")));
            // The slides in the config's order, round again from the last to the first, and back.
            var shown = lines.Where(l => l.Contains(" TutorialWindow {")).Select(l => l.Substring(l.IndexOf('{')).Trim());
            Assert.Equal(new[] { "{SlideIndex=1, SlideCount=2}", "{SlideIndex=2, SlideCount=2}", "{SlideIndex=1, SlideCount=2}", "{SlideIndex=2, SlideCount=2}" }, shown);
            Assert.Equal(new[] { "aiming_assist(Clone)", "grenades(Clone)", "aiming_assist(Clone)", "grenades(Clone)" }, slides);
            // Back on the main window the tutorial shows as viewed, and the storage keeps it for the next start.
            Assert.Contains("IsTutorialViewed=True", lines.Last(l => l.Contains("open  MainWindow")));
            var storage = new TutorialNotificationStorage(ProjectContext.Instance.Container.Resolve<IStorageService>());
            Assert.True(storage.IsTutorialViewed);
        }

        [Fact]
        public void TheMenuBuildsTheHintsFromTheServersConfigAndStartsTheTutorialStorage()
        {
            _host.Run(new StringWriter(), HostSession.FirstStart, s => s.Open.Contains("MainWindow"));

            // Each hint of the config with its rules as the client's conditions: "move" shows 3 s into a match when
            // the player has stood for 2 s; "reload" once the ammo is out or none is left in the primary slot.
            var hints = ProjectContext.Instance.Container.Resolve<StorageHintData>().Hints;
            Assert.Equal(new[] { "move", "reload" }, hints.Select(h => h.Id));
            var move = hints[0].AppearanceConditions;
            Assert.IsType<AndConditionsGroup>(move);
            Assert.Equal(new[] { typeof(AfterTimeMatchStartedCondition), typeof(PlayerNotMoveTimeCondition) }, move.Conditions.Select(c => c.GetType()));
            var reload = hints[1].AppearanceConditions;
            Assert.IsType<OrConditionsGroup>(reload);
            Assert.Equal(new[] { typeof(AfterTimeAmmoOutCondition), typeof(HasAmmoCondition) }, reload.Conditions.Select(c => c.GetType()));
            Assert.Equal(new[] { false, true }, reload.Conditions.Select(c => c.IsRevert));

            // A new account's tutorial storage is empty: the menu starts it afresh and stores it on the server.
            var stored = _host.Server.State.Accounts.Values.Single().TutorialData;
            Assert.NotNull(stored);
            var data = JsonConvert.DeserializeObject<StorageHintData>(stored);
            Assert.Empty(data.MatchesPlayedByClass);
            Assert.Equal(0, data.TotalGames);
        }

        [Fact]
        public void TheMatchmakingWindowShowsTheBasisSlideOnTheSecondMatchAndCountsEachClassFromIt()
        {
            _host.Run(new StringWriter(), HostSession.FirstStart, s => s.Open.Contains("MainWindow"));
            // The tutorial storage after a first match played with the Stalker (a match keeps it on the server).
            var account = _host.Server.State.Accounts.Values.Single();
            account.TutorialData = JsonConvert.SerializeObject(new StorageHintData { MatchesPlayedByClass = { ["Stalker"] = 1 } });

            // The game starts again and finds a match: no slide is forced any more, and of the slides only the aiming
            // one is there before the grenades are; as it is the second match, the window records the matches each
            // class has had when the slide was shown, this one counted for the Stalker.
            EngineLoop.Reset();
            string slide = null;
            var screen = _host.Run(new StringWriter(), new[] { "1 MainWindow.FindMatch" }, s =>
            {
                var point = s.Open.Contains("MatchmakingWindow") ? GameObject.Find("TutorialSlide") : null;
                slide = point != null && point.transform.childCount > 0 ? point.transform.GetChild(0).name : null;
                return slide != null;
            });

            Assert.Contains("MatchmakingWindow", screen.Open);
            Assert.Equal("aiming_assist(Clone)", slide);
            var storage = ProjectContext.Instance.Container.Resolve<StorageHintData>();
            Assert.Equal(1, storage.TotalGames);
            Assert.Equal(2, storage.CountGamesWhenShownBasisSlides["Stalker"]);
            Assert.Equal(0, storage.CountGamesWhenShownBasisSlides["Medic"]);
        }
    }
}
