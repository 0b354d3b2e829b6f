/*
 * Registers the character feature in a Zenject container by running five nested installers on the
 * same container: ScriptableObject configs loaded from Resources, the CharacterModel, two signals
 * with their handlers, view factory and weapon scheme services, and the CharacterViewModel. Data
 * moves in two directions. A CharacterStateInvalidatedSignal carrying CharacterParameters goes to
 * UpdateCharacterModelCommand. A CharacterModelUpdatedSignal carrying the CharacterModel is routed
 * to CharacterViewModel.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Factories;
using Aftermath.Client.Presentation.Providers;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.Client.Views.UI.Factories;
using Aftermath.Client.Views.UI.Managers;
using Aftermath.ClientConfigs;
using JetBrains.Annotations;
using Zenject;
using CharacterViewFactoryConfig = Aftermath.ClientConfigs.CharacterViewFactoryConfig;

namespace Aftermath.Client.Di.Installers.Meta
{
    /// <summary>
    /// Install&lt;T&gt;() creates each nested installer and runs its InstallBindings against this
    /// same container. All bindings therefore land in one container, and each AsSingle means one
    /// instance per container.
    /// </summary>
    public sealed class CharacterInstaller : Installer<CharacterInstaller>
    {
        public override void InstallBindings()
        {
            // The standard Bind...AsSingle registrations in these nested installers are built
            // lazily on first resolve, so the order of these calls does not decide when those
            // objects are constructed.
            Container.Install<ConfigsInstaller>();

            Container.Install<ModelInstaller>();

            Container.Install<SignalsInstaller>();

            Container.Install<FactoriesInstaller>();

            Container.Install<PresentationInstaller>();
        }

        /// <summary>
        /// UsedImplicitly tells JetBrains analyzers that the class is in use even though it is only
        /// created through Container.Install&lt;T&gt;(), which suppresses unused-type warnings.
        /// </summary>
        [UsedImplicitly]
        private sealed class ConfigsInstaller : Installer<ConfigsInstaller>
        {
            public override void InstallBindings()
            {
                // FromScriptableObjectResource injects the asset object loaded from that Resources
                // path itself, not a copy, so every consumer of each config in this installer
                // shares that one loaded instance.
                Container
                    .Bind<CharacterEquipmentPartsConfig>()
                    .FromScriptableObjectResource("CharacterEquipmentPartsConfig")
                    .AsSingle();

                Container
                    .Bind<CharacterEquipmentSlotsIds>()
                    .FromScriptableObjectResource("CharacterEquipmentSlotsIds")
                    .AsSingle();

                Container
                    .Bind<CharacterEquipmentSlotsInfoConfig>()
                    .FromScriptableObjectResource("CharacterEquipmentSlotsInfoConfig")
                    .AsSingle();

                Container
                    .Bind<CharacterMountingPointConfig>()
                    .FromScriptableObjectResource("CharacterMountingPointConfig")
                    .AsSingle();

                // CharacterViewFactoryConfig is the alias declared at the top, which pins the name
                // to the ClientConfigs type even if another imported namespace declares a type
                // with the same name.
                Container
                    .Bind<CharacterViewFactoryConfig>()
                    .FromScriptableObjectResource("CharacterViewFactoryConfig")
                    .AsSingle();

                Container
                    .Bind<WeaponTypeViewConfig>()
                    .FromScriptableObjectResource("WeaponTypeViewConfig")
                    .AsSingle();
            }
        }

        /// <summary>
        /// This is the same JetBrains attribute as on the other nested installers, written with its
        /// full class name.
        /// </summary>
        [UsedImplicitlyAttribute]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<CharacterModel>();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                // The signal is declared with CharacterModel as its payload type, and the update
                // binding below names the same CharacterModel as its last type argument, so keep
                // the two matched when changing either.
                Container.DeclareSignalWithInterfaces<CharacterModelUpdatedSignal, CharacterModel>();

                // Routes CharacterModelUpdatedSignal to CharacterViewModel, which
                // PresentationInstaller binds as a single instance.
                Container.BindSignalToUpdateModel
                    <CharacterModelUpdatedSignal, CharacterViewModel, CharacterModel>();

                Container.DeclareSignalWithInterfaces<CharacterStateInvalidatedSignal, CharacterParameters>();

                // CharacterStateInvalidatedSignal, declared just above with a CharacterParameters
                // payload, is handled by UpdateCharacterModelCommand, which takes that same
                // CharacterParameters type as its parameter.
                Container
                    .BindSignalToCommand
                        <CharacterStateInvalidatedSignal,
                            UpdateCharacterModelCommand,
                            CharacterParameters>();
            }
        }
        
        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                // This uses a plain AsSingle binding rather than the BindViewModel extension used
                // for windows elsewhere, so one CharacterViewModel instance is shared across the
                // container.
                Container.Bind<CharacterViewModel>().AsSingle();
            }
        }
        
        [UsedImplicitly]
        private sealed class FactoriesInstaller : Installer<FactoriesInstaller>
        {
            public override void InstallBindings()
            {
                // Each interface maps to one concrete class as a single instance, so every
                // consumer asking for the interface gets the same object.
                Container
                    .Bind<ICharacterViewFactory>()
                    .To<CharacterViewFactory>()
                    .AsSingle();

                Container
                    .Bind<ICharacterViewManager>()
                    .To<CharacterViewManager>()
                    .AsSingle();

                Container
                    .Bind<IWeaponSchemeFactory>()
                    .To<WeaponSchemeFactory>()
                    .AsSingle();

                Container
                    .Bind<IWeaponSchemeProvider>()
                    .To<WeaponSchemeProvider>()
                    .AsSingle();
            }
        }
    }
}
