using System;
using System.IO;
using System.Linq;
using Aftermath.Client.Models;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// Choosing another character class from the main window after the first start, through the host program's own
    /// set-up, against the stand-in meta server run in-process.
    /// </summary>
    public sealed class CharacterChangeHostTests : IDisposable
    {
        private readonly HostSession _host = new HostSession();

        public void Dispose()
        {
            _host.Dispose();
        }

        [Fact]
        public void TheMainWindowCreatesASecondClassAndChangesBackToTheFirst()
        {
            var output = new StringWriter();
            int mainWindows = 0;
            var screen = _host.Run(output, HostSession.FirstStartThen(
                // The Medic has no character yet: the window asks for one (the name stays the account's).
                "1 MainWindow.ChangeCharacter",
                "1 CharacterSelectionWindow.ViewModels[1].Click",
                "1 CharacterSelectionWindow.Confirm",
                // The Stalker has one: the window makes it the active character again.
                "1 MainWindow.ChangeCharacter",
                "1 CharacterSelectionWindow.ViewModels[0].Click",
                "1 CharacterSelectionWindow.Confirm"), s =>
            {
                mainWindows = s.Opened.Count(w => w == "MainWindow");
                return mainWindows == 3;
            });

            Assert.Equal(3, mainWindows);
            Assert.Equal(new[]
            {
                "CharacterSelectionWindow", "PlayerNameChoosingWindow", "MainWindow",
                "CharacterSelectionWindow", "MainWindow", "CharacterSelectionWindow", "MainWindow"
            }, screen.Opened.SkipWhile(w => w != "CharacterSelectionWindow"));
            // The main window shows each chosen class; the last selection lists both at level 1 and the Medic's text.
            var lines = output.ToString().Split('\n');
            var classes = lines.Where(l => l.Contains("open  MainWindow")).Select(l => l.Contains("ClassName=\"Medic\"") ? "Medic" : "Stalker");
            Assert.Equal(new[] { "Stalker", "Medic", "Stalker" }, classes);
            var lastSelection = lines.Last(l => l.Contains("open  CharacterSelectionWindow"));
            Assert.Matches("ClassName=\"Stalker\".*Selected=False.*Level=1, LevelVisible=True.*ClassName=\"Medic\".*Selected=True.*MedicDescVisible=True", lastSelection);

            // The session and the server hold the Stalker as the active character, beside the Medic.
            var session = ProjectContext.Instance.Container.Resolve<SessionModel>();
            Assert.Equal("Stalker", session.Character.ClassId.Value);
            var account = _host.Server.State.Accounts.Values.Single();
            Assert.Equal(new[] { "Medic", "Stalker" }, account.Characters.Select(c => c.ClassId).OrderBy(c => c));
            Assert.Equal("Stalker", account.Characters.Single(c => c.Id == account.ActiveCharacterId).ClassId);
        }
    }
}
