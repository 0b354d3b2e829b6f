/*
 * Builds a project container with both signals, local storage, league storage and the league
 * models, plus a child scene container that binds the command. It then dispatches the level-loaded
 * action followed by the startup action. The league window flags, set true beforehand, and the
 * stored viewed value show whether the command ran.
 */
using System.IO;
using Aftermath.Client.Commands.Leagues;
using Aftermath.Client.Di;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Services.Leagues;
using Aftermath.Client.Services.LocalStorage;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.IoC.Signals;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Di
{
    /// <summary>
    /// StartupInstaller's form (signals declared with DeclareSignalWithInterfaces in one container,
    /// commands bound with BindSignalToCommand in a child): dispatching IApplicationStartupAction
    /// runs the command bound to ApplicationStartupSignal, and no other signal's dispatch does.
    /// </summary>
    [Collection(DiEngineCollection.Name)]
    public class StartupSignalCommandTests
    {
        [Fact]
        public void DispatchingApplicationStartupRunsTheCommandBoundToItOnly()
        {
            // Each run gets a new random folder under the temp path, so the stored league-viewed
            // value starts unset instead of carrying over from an earlier run.
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "di-tests-" + Path.GetRandomFileName()));
            var project = new DiContainer();
            project.DeclareSignalWithInterfaces<ApplicationStartupSignal>();
            project.DeclareSignalWithInterfaces<LevelLoadedSignal>();
            project.Bind<IStorageService>().FromInstance(new CommonLocalStorageService(60f));
            project.Bind<LeagueStorage>().AsSingle();
            project.BindModel<MyLeagueModel>();
            project.BindModel<GlobalLeagueModel>();
            project.BindModel<LeaguesListModel>();
            project.BindModel<LeaguesWindowModel>();

            var scene = new DiContainer(project);
            scene.BindSignalToCommand<ApplicationStartupSignal, LeagueWindowClosedCommand>();
            var model = project.Resolve<LeaguesWindowModel>();
            // All three flags start true so that the command clearing them can be seen.
            model.IsMyLeagueActive = model.IsGlobalLeagueActive = model.IsLeaguesListActive = true;

            // The other declared signal is dispatched first and must leave the flags and the
            // viewed mark untouched.
            scene.Resolve<ILevelLoadedAction>().Dispatch();
            Assert.True(model.IsMyLeagueActive);
            Assert.False(project.Resolve<LeagueStorage>().IsLeagueViewed);

            IAction startup = scene.Resolve<IApplicationStartupAction>();
            startup.Dispatch();

            Assert.False(model.IsMyLeagueActive || model.IsGlobalLeagueActive || model.IsLeaguesListActive);
            Assert.True(project.Resolve<LeagueStorage>().IsLeagueViewed);
            // The viewed mark also reaches the storage service and reads back as 1 under its key.
            // The default of 0 would mean it was never written.
            Assert.Equal(1, project.Resolve<IStorageService>().GetInt("IsLeagueViewed", 0));
        }
    }
}
