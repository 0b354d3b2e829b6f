using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.IoC.Signals;
using Xunit;
using Zenject;

namespace Tests.Di
{
    /// <summary>
    /// The project's signals all derive from one Zenject.Signal&lt;Signal&gt; base, so the
    /// container must key handlers by the concrete signal type. StartupInstaller's own test
    /// (through ZenjectExtensions.BindSignalToCommand) waits for the engine stand-in.
    /// </summary>
    public class SignalDispatchTests
    {
        private sealed class Counter
        {
            public int Runs;
            public void Execute() { Runs++; }
        }

        [Fact]
        public void DispatchingAnActionRunsOnlyTheHandlersOfItsOwnSignal_AlsoInAChildContainer()
        {
            var project = new DiContainer();
            project.BindInterfacesTo<ApplicationStartupSignal>().FromResolve();
            project.DeclareSignal<ApplicationStartupSignal>();
            project.BindInterfacesTo<LevelLoadedSignal>().FromResolve();
            project.DeclareSignal<LevelLoadedSignal>();
            project.Bind<Counter>().AsSingle();

            var scene = new DiContainer(project);
            scene.BindSignal<ApplicationStartupSignal>().To<Counter>(x => x.Execute).AsSingle();

            var heard = 0;
            scene.Resolve<IApplicationStartupEvent>().AddListener(() => heard++);
            scene.Resolve<ILevelLoadedAction>().Dispatch();
            Assert.Equal(0, project.Resolve<Counter>().Runs);

            IAction action = scene.Resolve<IApplicationStartupAction>();
            action.Dispatch();

            Assert.Equal(1, project.Resolve<Counter>().Runs);
            Assert.Equal(1, heard);
        }
    }
}
