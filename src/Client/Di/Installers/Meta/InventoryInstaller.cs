/*
 * Registers the inventory feature in a Zenject container through six nested installers: nine
 * ScriptableObject configs, the inventory and scrap models, signal wiring, a repository and helper
 * services, view model factories, and the inventory and scrap windows. Equip, select, mark-viewed
 * and scrap requests each go to their own command. Model-updated signals route to InventoryWindow,
 * ScrapInventoryItemWindow and InventoryFullWindow. Scrapping passes through two signals:
 * ConfirmInventoryItemScrappingSignal handled by OpenScrapInventoryItemWindowCommand with an Item,
 * then ScrapInventoryItemSignal handled by ScrapInventoryItemCommand.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Repositories;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class InventoryInstaller : Installer<InventoryInstaller>
    {
        public override void InstallBindings()
        {
            Container.Install<ConfigsInstaller>();

            Container.Install<ModelInstaller>();

            Container.Install<SignalsInstaller>();
            
            Container.Install<ServicesInstaller>();
            
            Container.Install<FactoriesInstaller>();

            Container.Install<PresentationInstaller>();
        }

        [UsedImplicitly]
        private sealed class ConfigsInstaller : Installer<ConfigsInstaller>
        {
            public override void InstallBindings()
            {
                // FromNewScriptableObjectResource creates a new copy of each Resources asset for
                // this container, so runtime changes to these configs stay on the copy. This
                // differs from the shared assets CharacterInstaller loads with
                // FromScriptableObjectResource.
                Container
                    .Bind<InventoryItemTypesConfig>()
                    .FromNewScriptableObjectResource("InventoryItemTypesConfig")
                    .AsSingle();

                Container
                    .Bind<RaritySettingsConfig>()
                    .FromNewScriptableObjectResource("RaritySettingsConfig")
                    .AsSingle();

                Container
                    .Bind<InventoryItemIconsConfig>()
                    .FromNewScriptableObjectResource("InventoryItemIconsConfig")
                    .AsSingle();

                Container
                    .Bind<WeaponWeightCategoryConfig>()
                    .FromNewScriptableObjectResource("WeaponWeightCategoryConfig")
                    .AsSingle();
                    
                Container
                    .Bind<WeaponParametersConfig>()
                    .FromNewScriptableObjectResource("WeaponParametersConfig")
                    .AsSingle();

                Container
                    .Bind<InventoryPresentationConfig>()
                    .FromNewScriptableObjectResource("InventoryPresentationConfig")
                    .AsSingle();

                Container
                    .Bind<StatValueChangeLevelConfig>()
                    .FromNewScriptableObjectResource("StatValueChangeLevelConfig")
                    .AsSingle();

                Container
                    .Bind<PerksConfig>()
                    .FromNewScriptableObjectResource("PerksConfig")
                    .AsSingle();

                Container
                    .Bind<StatsValuesCustomRangeConfig>()
                    .FromNewScriptableObjectResource("StatsValuesCustomRangeConfig")
                    .AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<InventoryModel>();

                // ScrapInventoryItemModel is the payload of ScrapInventoryItemModelUpdatedSignal,
                // declared below, which routes it to ScrapInventoryItemWindow.
                Container.BindModel<ScrapInventoryItemModel>();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                // OpenInventoryWindowSignal is not declared in this installer; only its command
                // binding, with an IView parameter, is added.
                Container.BindSignalToCommand
                    <OpenInventoryWindowSignal, OpenInventoryWindowCommand, IView>();

                Container.DeclareSignalWithInterfaces
                    <InventoryModelUpdatedSignal, InventoryModel>();

                Container.BindSignalToUpdateModel
                    <InventoryModelUpdatedSignal, InventoryWindow, InventoryModel>();

                // Each declare-and-bind pair uses the identical payload type in both calls (here
                // EquipInventoryItemParameters), and the command receives that type as its
                // parameter.
                Container.DeclareSignalWithInterfaces
                    <EquipInventoryItemSignal, EquipInventoryItemParameters>();

                Container.BindSignalToCommand
                    <EquipInventoryItemSignal, EquipInventoryItemCommand, EquipInventoryItemParameters>();
                
                Container.DeclareSignalWithInterfaces
                    <TrySelectEquipmentSlotSignal, TrySelectEquipmentSlotParameters>();

                Container.BindSignalToCommand
                    <TrySelectEquipmentSlotSignal, SelectEquipmentSlotCommand, TrySelectEquipmentSlotParameters>();

                // Slot selection and item selection use separate signals and commands, each with
                // its own parameters type.
                Container.DeclareSignalWithInterfaces
                    <TrySelectInventoryItemSignal, TrySelectInventoryItemParameters>();

                Container.BindSignalToCommand
                    <TrySelectInventoryItemSignal, SelectInventoryItemCommand, TrySelectInventoryItemParameters>();

                // InventoryItemEquippedSignal and InventoryItemScrappedSignal are declared without
                // a payload and have no command bound in this installer.
                Container.DeclareSignalWithInterfaces
                    <InventoryItemEquippedSignal>();

                Container.DeclareSignalWithInterfaces
                    <InventoryItemScrappedSignal>();

                Container.DeclareSignalWithInterfaces
                    <MarkViewedInventoryItemsSignal, MarkViewedInventoryItemsParameters>();

                Container.BindSignalToCommand
                    <MarkViewedInventoryItemsSignal, MarkViewedInventoryItemsCommand, MarkViewedInventoryItemsParameters>();

                // In the first scrap step, an Item payload goes to
                // OpenScrapInventoryItemWindowCommand. The scrap itself is the separate
                // ScrapInventoryItemSignal below, which has its own parameters type.
                Container.DeclareSignalWithInterfaces
                    <ConfirmInventoryItemScrappingSignal, Item>();

                Container.BindSignalToCommand<ConfirmInventoryItemScrappingSignal, OpenScrapInventoryItemWindowCommand, Item>();

                Container.DeclareSignalWithInterfaces
                    <ScrapInventoryItemSignal, ScrapInventoryItemParameters>();

                Container.BindSignalToCommand
                    <ScrapInventoryItemSignal, ScrapInventoryItemCommand, ScrapInventoryItemParameters>();

                Container.DeclareSignalWithInterfaces
                    <ScrapInventoryItemModelUpdatedSignal, ScrapInventoryItemModel>();

                Container.BindSignalToUpdateModel
                    <ScrapInventoryItemModelUpdatedSignal, ScrapInventoryItemWindow, ScrapInventoryItemModel>();

                // Two signals share the InventoryDescription payload: this one goes to
                // OpenInventoryFullWindowCommand, and the second updates InventoryFullWindow.
                Container.DeclareSignalWithInterfaces
                    <OpenInventoryFullWindowSignal, InventoryDescription>();

                Container.BindSignalToCommand<
                    OpenInventoryFullWindowSignal, OpenInventoryFullWindowCommand, InventoryDescription>();

                Container.DeclareSignalWithInterfaces
                    <InventoryFullWindowModelUpdatedSignal, InventoryDescription>();

                Container.BindSignalToUpdateModel
                    <InventoryFullWindowModelUpdatedSignal, InventoryFullWindow, InventoryDescription>();
            }
        }

        [UsedImplicitly]
        private sealed class ServicesInstaller : Installer<ServicesInstaller>
        {
            public override void InstallBindings()
            {
                // The repository is reached only through IInventoryRepository, while the two
                // helper services are bound to their own types. All three are one instance per
                // container.
                Container
                    .Bind<IInventoryRepository>()
                    .To<InventoryRepository>()
                    .AsSingle();
                
                Container
                    .Bind<InventoryItemsBatchingService>()
                    .AsSingle();
                
                Container
                    .Bind<InventoryItemNameBuilder>()
                    .AsSingle();
            }
        }
        
        [UsedImplicitly]
        private sealed class FactoriesInstaller : Installer<FactoriesInstaller>
        {
            public override void InstallBindings()
            {
                // The leading string type argument makes EquipmentSlotViewModel.Factory.Create
                // take a string, which Zenject passes into the new view model as an extra injected
                // argument. The other factories take no runtime arguments, and each Create builds
                // a fresh instance.
                Container.BindFactory<string, EquipmentSlotViewModel, EquipmentSlotViewModel.Factory>();

                Container.BindFactory<InventoryViewModel, InventoryViewModel.Factory>();

                Container.BindFactory<InventoryItemHintViewModel, InventoryItemHintViewModel.Factory>();

                Container.BindFactory<InventoryItemViewModel, InventoryItemViewModel.Factory>();

                Container.BindFactory<WeaponPerksViewModel, WeaponPerksViewModel.Factory>();

                Container.BindFactory<WeaponStatsViewModel, WeaponStatsViewModel.Factory>();

                Container.BindFactory<ArmorStatsViewModel, ArmorStatsViewModel.Factory>();
            }
        }
        
        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                // InventoryWindow goes through BindViewModelForComplexView while
                // ScrapInventoryItemWindow uses the plain BindViewModel, so the two windows are
                // registered by different extension methods.
                Container.BindViewModelForComplexView<InventoryWindow>();
                
                Container.BindViewModel<ScrapInventoryItemWindow>();
            }
        }
    }
}
