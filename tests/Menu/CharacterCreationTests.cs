/*
 * Builds a scene container under a signed-in project and declares the two signals a creation can
 * end with, counting each. It then installs character selection, dispatches a Stalker creation and
 * pumps until either signal fires. The account has no player name, so the test expects the
 * name-missed signal once and no signed-in signal. It also expects the project's SessionModel to
 * hold the created character with its primary weapon equipped.
 */
using System;
using System.Linq;
using Aftermath.Client.Di;
using Aftermath.Client.Di.Installers.Meta;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Xunit;
using Zenject;

namespace Tests.Menu
{
    /// <summary>
    /// Character creation as CharacterSelectionInstaller binds it: TryCreateCharacterSignal runs
    /// CreateCharacterCommand, the stand-in server creates the character, the session model holds
    /// it and, the account having no player name yet, the name choosing is asked for.
    /// </summary>
    [Collection("Engine")]
    public sealed class CharacterCreationTests : IDisposable
    {
        private readonly MenuServer _server = new MenuServer();

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void TheCreatedCharacterIsHeldByTheSessionAndTheNameIsAskedFor()
        {
            var project = _server.SignedInProject();
            var scene = new DiContainer(project);
            scene.DeclareSignalWithInterfaces<PlayerNameMissedSignal, Aftermath.Client.Core.Presentation.IView>();
            scene.DeclareSignalWithInterfaces<SignedInSignal, Aftermath.Client.Core.Presentation.IView>();
            var nameMissed = 0;
            var signedIn = 0;
            scene.Resolve<IPlayerNameMissedEvent>().AddListener(view => nameMissed++);
            scene.Resolve<ISignedInEvent>().AddListener(view => signedIn++);
            scene.BindViewModel<LoaderWindow>();
            CharacterSelectionInstaller.Install(scene);

            scene.Resolve<ITryCreateCharacterAction>().Dispatch("Stalker");

            // Waiting for either signal lets a wrong ending fail on the counts below instead of
            // timing out.
            Assert.True(MenuServer.Pump(() => nameMissed + signedIn > 0), "the creation came to no end");
            var session = project.Resolve<SessionModel>();
            Assert.Equal("Stalker", session.Character.ClassId.Value);
            Assert.Contains(session.Character.Equipment.Slots, slot => slot.Id.Value == "primary_weapon" && slot.Equipped != null);
            Assert.Equal(1, nameMissed);
            Assert.Equal(0, signedIn);
        }
    }
}
