/*
 * Wires damage marker presentation: one shared DamageMarkerEntityPresenter, reachable by type and
 * interfaces, which alone receives DamageMarkerComponentPresenter as its component presenter.
 */
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.DamagePresentation;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public sealed class DamageMarkersInstaller : Installer<DamageMarkersInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<DamageMarkerEntityPresenter>().AsSingle();
            Container.Bind<IComponentPresenter>().To<DamageMarkerComponentPresenter>().WhenInjectedInto<DamageMarkerEntityPresenter>();
        }
    }
}
