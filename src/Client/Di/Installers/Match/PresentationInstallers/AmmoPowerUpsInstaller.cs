/*
 * Wires the ammo power-up presentation: an entity presenter singleton, a provider that maps a
 * Vector2 to an AmmoPowerUpView, and a component presenter seen only by the entity presenter.
 */
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.AmmoPowerUpPresentation;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
  public sealed class AmmoPowerUpsInstaller : Installer<AmmoPowerUpsInstaller>
  {
    public override void InstallBindings()
    {
      Container.BindInterfacesAndSelfTo<AmmoPowerUpEntityPresenter>().AsSingle();
      Container.Bind<IProvider<Vector2, AmmoPowerUpView>>().To<AmmoPowerUpViewProvider>().AsSingle();
      // The condition keeps this IComponentPresenter private to AmmoPowerUpEntityPresenter, so
      // other entity presenters do not receive it.
      Container.Bind<IComponentPresenter>().To<AmmoPowerUpComponentPresenter>()
        .WhenInjectedInto<AmmoPowerUpEntityPresenter>();
    }
  }
}
