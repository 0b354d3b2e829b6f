using Aftermath.Client.GamePlay.Views.Aiming;
using Aftermath.Client.GamePlay.Views.UI;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
    /// <summary>
    /// Crosshairs over aimed targets: the scene UI's crosshair provider and the factory it fills its
    /// pool from, with views made from the "CrosshairView" prefab.
    /// </summary>
    public sealed class AimingCrosshairInstaller : Installer<AimingCrosshairInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<ICrosshairViewProvider>()
                     .FromMethod(context => context.Container.Resolve<GamePlaySceneUi>().CrosshairViewProvider)
                     .AsSingle();

            Container.Bind<CrosshairView.Factory>().ToSelf().AsSingle();
            Container.Bind<CrosshairView>().ToSelf().FromResource("CrosshairView").WhenInjectedInto<CrosshairView.Factory>();
        }
    }
}
