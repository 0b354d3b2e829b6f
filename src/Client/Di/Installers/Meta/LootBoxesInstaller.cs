/*
 * Registers what the loot-box and chest-opening screens need through six nested installers, run in
 * a fixed sequence: a config asset, three models, the signals with their commands and model-update
 * targets, view-model factories, the entry-point and window view models, and two services.
 * Model-updated signals route each model to its window or entry-point view model. Request signals
 * such as TryOpenChestSignal and OpenChestOpeningWindowSignal run commands with a parameters
 * object as payload.
 */
using JetBrains.Annotations;
using Aftermath.Client.Commands;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.Client.Views.Chests;
using Aftermath.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class LootBoxesInstaller : Installer<LootBoxesInstaller>
    {
        public override void InstallBindings()
        {
            ConfigInstaller.Install(Container);
            ModelInstaller.Install(Container);
            SignalsInstaller.Install(Container);
            FactoriesInstaller.Install(Container);
            PresentationInstaller.Install(Container);
            ServicesInstaller.Install(Container);
        }

        [UsedImplicitly]
        private sealed class ConfigInstaller : Installer<ConfigInstaller>
        {
            public override void InstallBindings()
            {
                // Zenject loads the LootboxesConfig ScriptableObject from a Resources path and
                // instantiates a new copy of it. AsSingle makes every consumer share that one
                // copy, so changes made at runtime stay off the original asset.
                Container.Bind<LootboxesConfig>().FromNewScriptableObjectResource("LootboxesConfig").AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<LootBoxesModel>();
                Container.BindModel<DailyMatchesWindowModel>();
                Container.BindModel<ChestOpeningWindowModel>();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                Container.DeclareSignalWithInterfaces<OpenDailyMatchesWindowSignal, Core.Presentation.IView>();
                Container.DeclareSignalWithInterfaces<OpenChestOpeningWindowSignal, OpenChestOpeningWindowParameters>();
                Container.DeclareSignalWithInterfaces<LootBoxesModelUpdatedSignal, LootBoxesModel>();
                Container.DeclareSignalWithInterfaces<DailyMatchesWindowModelUpdatedSignal, DailyMatchesWindowModel>();
                Container.DeclareSignalWithInterfaces<ChestOpeningWindowModelUpdatedSignal, ChestOpeningWindowModel>();
                Container.DeclareSignalWithInterfaces<TryOpenChestSignal, TryOpenChestParameters>();
                Container.DeclareSignalWithInterfaces<DailyMatchesProgressResetSignal>();
                
                // Each model-updated signal is paired with the view model that displays that
                // model. The loot-boxes model goes to the entry-point view model, and the
                // daily-matches and chest-opening models go to their windows.
                Container.BindSignalToUpdateModel<LootBoxesModelUpdatedSignal, LootBoxesEntryPointViewModel, LootBoxesModel>();
                Container.BindSignalToUpdateModel<DailyMatchesWindowModelUpdatedSignal, DailyMatchesWindow, DailyMatchesWindowModel>();
                Container.BindSignalToUpdateModel<ChestOpeningWindowModelUpdatedSignal, ChestOpeningWindow, ChestOpeningWindowModel>();
                Container.BindSignalToCommand<OpenDailyMatchesWindowSignal, OpenDailyMatchesWindowCommand, Core.Presentation.IView>();
                Container.BindSignalToCommand<OpenChestOpeningWindowSignal, OpenChestOpeningWindowCommand, OpenChestOpeningWindowParameters>();
                Container.BindSignalToCommand<TryOpenChestSignal, OpenChestCommand, TryOpenChestParameters>();
                // The reset signal has no payload, so UpdateAccountCommand is bound in the
                // two-type form with no argument type.
                Container.BindSignalToCommand<DailyMatchesProgressResetSignal, UpdateAccountCommand>();
            }
        }

        [UsedImplicitly]
        private sealed class FactoriesInstaller : Installer<FactoriesInstaller>
        {
            public override void InstallBindings()
            {
                // The factory type arguments list what Create takes before the product.
                // DayProgressPointViewModel is created from an int, ChestViewModel from nothing,
                // and ChestItemViewModel from a float and a Material.
                Container.BindFactory<int, DayProgressPointViewModel, DayProgressPointViewModel.Factory>();
                Container.BindFactory<ChestViewModel, ChestViewModel.Factory>();
                Container.BindFactory<float, UnityEngine.Material, ChestItemViewModel, ChestItemViewModel.Factory>();
                
                // ChestViewsFactory is a plain single instance, not a Zenject factory binding, so
                // callers inject it directly.
                Container.Bind<ChestViewsFactory>().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                // Bound with plain AsSingle, so there is one shared LootBoxesEntryPointViewModel,
                // the same type that LootBoxesModelUpdatedSignal targets.
                Container.Bind<LootBoxesEntryPointViewModel>().AsSingle();
                Container.BindViewModel<InventoryFullWindow>();
                Container.BindViewModel<DailyMatchesWindow>();
                Container.BindViewModelForComplexView<ChestOpeningWindow>();
            }
        }
        
        [UsedImplicitly]
        private sealed class ServicesInstaller : Installer<ServicesInstaller>
        {
            public override void InstallBindings()
            {
                Container.Bind<ChestViewsProvider>().AsSingle();
                // BindInterfacesAndSelfTo registers the service under every interface it
                // implements as well as its concrete type. Any Zenject lifecycle interface it
                // implements is therefore picked up too.
                Container.BindInterfacesAndSelfTo<DailyMatchesProgressResetService>().AsSingle();
            }
        }
    }
}
