/*
 * Registers the in-match hint pipeline with Zenject. One HintContext instance is shared by the
 * init adapter and seven update adapters. Providers supply hint positions and localized text.
 * HintsEntityPresenter receives three component presenters that are reserved for it alone. Nothing
 * is created here; Zenject builds each object when it is first asked for.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Adapters.Hints;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Models.Hints;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.Hints;
using Aftermath.Client.GamePlay.Presentation.ViewModels.Hints;
using Aftermath.Client.GamePlay.Providers.Hints;
using Aftermath.ClientConfigs.Hints;
using Aftermath.Common;
using Aftermath.Common.Utils;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
    /// <summary>
    /// In-match hints: one shared hint context filled at the first state and refreshed by the update
    /// adapters each tick, the hints entity presenter with its UI, world and weapon-state parts, and
    /// the two hint windows.
    /// </summary>
    public sealed class GameHintsInstaller : Installer<GameHintsInstaller>
    {
        public override void InstallBindings()
        {
            // Creates a new instance of the "HintsConfig" asset rather than using the loaded asset
            // itself, so values changed at runtime stay on that copy.
            Container.Bind<HintsConfig>().FromNewScriptableObjectResource("HintsConfig").AsSingle();

            // AsSingle means every class that injects IHintContext gets this same object, so what
            // the adapters write is what readers of the context see.
            Container.Bind<IHintContext>().To<HintContext>().AsSingle();
            Container.Bind<HintGameStateModel>().AsSingle();

            // Bound only under this exact generic adapter type, so a consumer must ask for
            // IAdapter<IHintContext, StorageHintData, GameState> to get the init adapter.
            Container.Bind<IAdapter<IHintContext, StorageHintData, GameState>>().To<InitHintContextAdapter>().AsSingle();
            // Run in this order each tick; each one refreshes its own part of the shared context.
            Container.Bind<IUpdateHintContextAdapter>().To<UpdateHintContextGameplayeventAdapter>().AsSingle();
            // Seven bindings share the IUpdateHintContextAdapter contract, so it can only be
            // injected as a list or enumerable; asking Zenject for a single one fails with
            // multiple matches.
            Container.Bind<IUpdateHintContextAdapter>().To<UpdateHintContextMovementAdapter>().AsSingle();
            Container.Bind<IUpdateHintContextAdapter>().To<UpdateHintContextAmmoAdapter>().AsSingle();
            Container.Bind<IUpdateHintContextAdapter>().To<UpdateHintContextAimedAdapter>().AsSingle();
            Container.Bind<IUpdateHintContextAdapter>().To<UpdateHintContextGrenadeAdpater>().AsSingle();
            Container.Bind<IUpdateHintContextAdapter>().To<UpdateHintContextInvincibilityAdapter>().AsSingle();
            Container.Bind<IUpdateHintContextAdapter>().To<UpdateHintContextClassSpecialAdapter>().AsSingle();

            // BindInterfacesTo registers only the interfaces these providers implement, so they
            // cannot be injected by their concrete types.
            Container.BindInterfacesTo<HintWorldUiDataProvider>().AsSingle();
            Container.BindInterfacesTo<HintUiPointDataProvider>().AsSingle();
            Container.Bind<IProvider<string, HintLocalizationKey>>().To<HintLocalizationProvider>().AsSingle();

            Container.Bind<WeaponsHighligtStatesViewModel>().AsSingle();
            Container.Bind<HintViewModel.Factory>().AsSingle();
            // Transient, so every resolve builds a new HintViewModel instead of sharing one.
            Container.Bind<HintViewModel>().AsTransient();
            Container.BindViewModel<UiHintViewModel>();
            Container.BindViewModel<WorldHintsViewModel>();

            // Bound under its own type and all its interfaces, so any Zenject lifecycle interface
            // it implements is called by the container.
            Container.BindInterfacesAndSelfTo<HintsEntityPresenter>().AsSingle();
            // With no scope given, each of these three presenters is transient. WhenInjectedInto
            // hands them only to HintsEntityPresenter, which receives all three together.
            Container.Bind<IComponentPresenter>().To<UiHintsComponentPresenter>().WhenInjectedInto<HintsEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<WorldHintsComponentPresenter>().WhenInjectedInto<HintsEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<WeaponStatesComponentPresenter>().WhenInjectedInto<HintsEntityPresenter>();
        }
    }
}
