/*
 * Registers the gameplay settings model, the settings signals, the commands that handle them and
 * two settings configs in a Zenject container. Each request signal (the Change* and TryChange*
 * ones) is bound to a command, while the On*Changed and JoystickTypeChanged notifications are only
 * declared, so something else must subscribe to them. ChangeShowingHintsSignal has no matching
 * notification declared here. Boolean and integer settings travel in ValueReferenceParam wrappers
 * rather than as bare values.
 */
using Aftermath.Client.Commands.GameSettings;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Di.Installers.Project
{
    public sealed class GameSettingsInstaller : Installer<GameSettingsInstaller>
    {
        public override void InstallBindings()
        {
            // One shared model instance, resolvable by its own type and by every interface it
            // implements.
            Container.BindInterfacesAndSelfTo<GameplaySettingsModel>().AsSingle();

            Container.DeclareSignalWithInterfaces<JoystickTypeChangedSignal, JoystickTypeChangedParameters>();
            Container.DeclareSignalWithInterfaces<TryChangeJoystickTypeSignal, TryChangeJoystickTypeParameters>();
            Container.DeclareSignalWithInterfaces<ChangeMusicActivitySignal, ValueReferenceParam<bool>>();
            Container.DeclareSignalWithInterfaces<OnMusicActivityChangedSignal, ValueReferenceParam<bool>>();
            Container.DeclareSignalWithInterfaces<ChangeSFXActivitySignal, ValueReferenceParam<bool>>();
            Container.DeclareSignalWithInterfaces<OnSFXActivityChangedSignal, ValueReferenceParam<bool>>();
            Container.DeclareSignalWithInterfaces<ChangeGraphicsQualitySignal, ValueReferenceParam<int>>();
            Container.DeclareSignalWithInterfaces<OnGraphicsQualityChangedSignal, ValueReferenceParam<int>>();
            Container.DeclareSignalWithInterfaces<ChangeShowingHintsSignal, ValueReferenceParam<bool>>();

            Container.BindSignalToCommand<TryChangeJoystickTypeSignal, ChangeJoystickTypeCommand,
                TryChangeJoystickTypeParameters>();
            Container
                .BindSignalToCommand<ChangeMusicActivitySignal, ChangeMusicActivityCommand, ValueReferenceParam<bool>>();
            Container.BindSignalToCommand<ChangeSFXActivitySignal, ChangeSfxActivityCommand, ValueReferenceParam<bool>>();
            Container.BindSignalToCommand<ChangeGraphicsQualitySignal, ChangeGraphicsQualityCommand,
                ValueReferenceParam<int>>();
            Container.BindSignalToCommand<ChangeShowingHintsSignal, ChangeShowingHintsCommand, ValueReferenceParam<bool>>();

            // Both configs are loaded by name from a Resources folder, so the asset names must
            // match these strings exactly.
            Container.Bind<ControlsConfig>().FromScriptableObjectResource("ControlsConfig").AsSingle();
            Container.Bind<SettingsWindowConfig>().FromScriptableObjectResource("SettingsWindowConfig")
                .AsSingle();
        }
    }
}
