/*
 * Installs the match statistics screen in two steps on the same container: its model singleton,
 * then its view model and a vitality presenter. The vitality presenter is scoped to avatar entity
 * presenters.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
  public sealed class MatchStatisticsScreenInstaller : Installer<MatchStatisticsScreenInstaller>
  {
    public override void InstallBindings()
    {
      ModelsInstaller.Install(Container);
      PresentationInstaller.Install(Container);
    }

    [UsedImplicitly]
    private sealed class ModelsInstaller : Installer<ModelsInstaller>
    {
      public override void InstallBindings()
      {
        Container.Bind<MatchStatisticsModel>().ToSelf().AsSingle();
      }
    }

    [UsedImplicitly]
    private sealed class PresentationInstaller : Installer<PresentationInstaller>
    {
      public override void InstallBindings()
      {
        Container.BindViewModel<MatchStatisticsScreen>();

        // CharacterVitalityPresenter is offered as an IComponentPresenter only to
        // AvatarEntityPresenter, so other presenters asking for that interface do not receive it.
        Container.Bind<IComponentPresenter>().To<CharacterVitalityPresenter>()
          .WhenInjectedInto<AvatarEntityPresenter>();
      }
    }
  }
}
