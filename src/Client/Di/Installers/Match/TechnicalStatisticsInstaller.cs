/*
 * Sets up technical statistics for a match. FpsCounter is exposed both as IFpsCounter and as
 * ITickable, so Zenject ticks it each frame. A statistics collector is also bound, and joystick
 * type changes are routed to a tracking command.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Debug;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
    public sealed class TechnicalStatisticsInstaller : Installer<TechnicalStatisticsInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IFpsCounter>()
                     .To<FpsCounter>()
                     .AsSingle();

            // As an ITickable, the counter is driven by Zenject's per-frame tick.
            Container.Bind<ITickable>()
                     .To<FpsCounter>()
                     .AsSingle();

            // Only FpsCounter receives 0.1f as a float, so other float injections are unaffected.
            Container.Bind<float>()
                     .FromInstance(0.1f)
                     .WhenInjectedInto<FpsCounter>();

            Container.BindInterfacesAndSelfTo<GameplayTechnicalStatisticsCollector>()
                     .AsSingle();

            Container.BindSignalToCommandWithoutArg<Client.Signals.GameSettings.JoystickTypeChangedSignal, JoystickSwitchTrackCommand, Client.Signals.GameSettings.JoystickTypeChangedParameters>();
        }
    }
}
