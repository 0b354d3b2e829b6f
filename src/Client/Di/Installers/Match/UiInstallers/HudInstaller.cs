/*
 * Builds the in-match HUD in a set order: models, then signals, then view models, then configs.
 * The models are GameplayModel, weapon and grenade data, and status effects. Signals open the HUD
 * on match start and close it on leaving. LeaveMatchSignal loads the scene name received from
 * MatchInstaller. GameplayModelUpdatedSignal carries a GameplayModel that updates HudScreen. The
 * view models are the HUD screen, weapon and status effect panels and the match timer. Icon and
 * status effect configs are loaded from Resources.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.GamePlay.Commands;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.UiInstallers
{
    public sealed class HudInstaller : Installer<string, HudInstaller>
    {
        private readonly string _leaveMatchScene;

        public HudInstaller(string leaveMatchScene)
        {
            _leaveMatchScene = leaveMatchScene;
        }

        public override void InstallBindings()
        {
            // ModelInstaller runs first so the model bindings exist before the signals and view
            // models that use them are declared.
            Container.Install<ModelInstaller>();
            SignalsInstaller.Install(Container, _leaveMatchScene);
            Container.Install<PresentationInstaller>();
            Container.Install<ConfigsInstaller>();
        }

        [UsedImplicitly]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.Bind<GameplayModel>().AsSingle();
                Container.Bind<WeaponsInfo>().AsSingle();
                // Transient models are new per injection, so each weapon, grenade and effect entry
                // gets its own instance, while GameplayModel, WeaponsInfo and StatusEffectsModel
                // are shared.
                Container.Bind<WeaponModel>().AsTransient();
                Container.Bind<GrenadeModel>().AsTransient();
                Container.Bind<StatusEffectsModel>().AsSingle();
                Container.Bind<EffectInfo>().AsTransient();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<string, SignalsInstaller>
        {
            private readonly string _leaveMatchScene;

            public SignalsInstaller(string leaveMatchScene)
            {
                _leaveMatchScene = leaveMatchScene;
            }

            public override void InstallBindings()
            {
                Container.BindSignalToCommand<MatchStartedSignal, OpenHudCommand>();

                Container.DeclareSignalWithInterfaces<LeaveGameplaySignal>();

                Container.BindSignalToCommand<LeaveGameplaySignal, CloseHudCommand>();
                Container.BindSignalToCommand<LeaveGameplaySignal, LeaveMatchCommand>();
                // The lambda reads the scene name when the command argument is needed;
                // MatchInstaller passes _matchConfig.LeaveMatchScene through HudInstaller to here.
                Container.BindSignalToCommand<LeaveMatchSignal, LoadLevelCommand, string>(() => _leaveMatchScene);

                Container.DeclareSignalWithInterfaces<LevelLoadedSignal>();

                Container.DeclareSignalWithInterfaces<GameplayModelUpdatedSignal, GameplayModel>();

                // HudScreen is updated from the GameplayModel carried by
                // GameplayModelUpdatedSignal.
                Container.BindSignalToUpdateModel<GameplayModelUpdatedSignal, HudScreen, GameplayModel>();

                Container.DeclareSignalWithInterfaces<OpenGameplaySettingsWindowSignal>();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModel<HudScreen>();

                // The bool given to HudScreen is computed per injection from
                // GameplaySettingsModel: JoystickType.Dynamic gives true, any other joystick type
                // gives false. GameplaySettingsModel must be resolvable from this container.
                Container.
                    Bind<bool>().FromMethod(context => context.Container.Resolve<GameplaySettingsModel>().JoystickType == JoystickType.Dynamic).
                    WhenInjectedInto<HudScreen>();

                Container.BindViewModel<WeaponPanel>();

                Container.Bind<IFactory<StatusEffect>>().To<StatusEffect.Factory>().AsSingle();
                Container.BindViewModel<StatusEffectsPanel>();

                Container.BindViewModel<MatchTimerViewModel>();

                Container.Bind<WeaponViewModel>().ToSelf().AsTransient();
                // Scoped to WeaponViewModel, so this string-to-Sprite provider is not handed to
                // other types.
                Container.Bind<IProvider<string, Sprite>>().To<WeaponBattleIconProvider>().AsSingle().WhenInjectedInto<WeaponViewModel>();
            }
        }

        [UsedImplicitly]
        private sealed class ConfigsInstaller : Installer<ConfigsInstaller>
        {
            public override void InstallBindings()
            {
                // FromNewScriptableObjectResource loads a Resources asset whose path equals the
                // type name and binds a new instance of it; renaming the class also changes the
                // path searched.
                Container.Bind<InventoryItemIconsConfig>().FromNewScriptableObjectResource(nameof(InventoryItemIconsConfig)).AsSingle();
                Container.Bind<StatusEffectsConfig>().FromNewScriptableObjectResource(nameof(StatusEffectsConfig)).AsSingle();
            }
        }
    }
}
