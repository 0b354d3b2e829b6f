/*
 * Registers a launcher scene and a map scene and makes the launcher active. It then binds a
 * coroutine runner, SceneLoader and the level-loaded signal in a plain container and runs
 * LoadLevelCommand for the map. The listener records the active scene's name at the moment of the
 * announcement. The test checks that nothing is announced during Execute, that the signal fires
 * within 10 frames and stays at one after 3 more, and that the map scene is built once.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Services.Application;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.IoC.Commands;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Menu
{
    /// <summary>
    /// A level loads through LoadLevelCommand and the project's SceneLoader (bound as
    /// ProjectInstaller binds it) over the engine's SceneManager; the level is announced only
    /// once its scene is the active one.
    /// </summary>
    [Collection("Engine")]
    public class LoadLevelTests
    {
        [Fact]
        public void LoadLevelCommandSwitchesTheSceneAndAnnouncesTheLevelOnceItIsActive()
        {
            EngineLoop.Reset();
            SceneManager.Clear();
            var builtMaps = 0;
            SceneManager.RegisterScene("LauncherScene", () => { });
            SceneManager.RegisterScene("Map1", () => builtMaps++);
            SceneManager.LoadScene("LauncherScene");

            var project = new DiContainer();
            // The runner lives on its own GameObject, which is kept across loads below so the
            // loading coroutine is not destroyed with the launcher scene.
            project.Bind<IAsyncProcessor>().To<AsyncProcessor>().FromNewComponentOnNewGameObject().AsSingle();
            project.BindInterfacesTo<SceneLoader>().AsSingle();
            project.BindInterfacesTo<LevelLoadedSignal>().FromResolve();
            project.DeclareSignal<LevelLoadedSignal>();
            // The project context's objects outlive scene loads.
            Object.DontDestroyOnLoad(((AsyncProcessor)project.Resolve<IAsyncProcessor>()).gameObject);

            var announced = 0;
            string activeWhenAnnounced = null;
            project.Resolve<ILevelLoadedEvent>().AddListener(() =>
            {
                announced++;
                activeWhenAnnounced = SceneManager.GetActiveScene().name;
            });

            ICommand<string> command = project.Instantiate<LoadLevelCommand>();
            command.Execute("Map1");

            // Nothing is announced synchronously; the load completes over later engine frames.
            Assert.Equal(0, announced);
            Assert.True(EngineLoop.RunUntil(() => announced > 0, 10));
            // Extra frames give a duplicate announcement the chance to show up before the count is
            // checked.
            EngineLoop.RunFrames(3);
            Assert.Equal(1, announced);
            Assert.Equal("Map1", activeWhenAnnounced);
            Assert.Equal(1, builtMaps);
        }
    }
}
