/*
 * Binds the in-match settings and exit-confirmation windows and the signals that open, hide and
 * refresh them. The joystick, music, SFX and graphics quality change signals all run the same
 * UpdateGameplaySettingsWindowCommand, so any setting change refreshes the window.
 * OpenGameplaySettingsWindowSignal is declared in HudInstaller, and JoystickTypeChangedSignal also
 * drives a tracking command in TechnicalStatisticsInstaller.
 */
using Aftermath.Client.Commands.GameSettings;
using Aftermath.Client.GamePlay.Commands;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals.GameSettings;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.UiInstallers
{
    public sealed class GameplaySettingsInstaller : Installer<GameplaySettingsInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignalWithInterfaces<OpenDoYouWantExitMatchWindowSignal>();
            Container.DeclareSignalWithInterfaces<HideGameplaySettingsWindowSignal>();

            // Each WithoutArg binding names the signal's parameter type and targets the same
            // update command, so one command serves four signals with different payloads.
            Container.BindSignalToCommandWithoutArg<JoystickTypeChangedSignal, UpdateGameplaySettingsWindowCommand, JoystickTypeChangedParameters>();
            Container.BindSignalToCommandWithoutArg<OnMusicActivityChangedSignal, UpdateGameplaySettingsWindowCommand, ValueReferenceParam<bool>>();
            Container.BindSignalToCommandWithoutArg<OnSFXActivityChangedSignal, UpdateGameplaySettingsWindowCommand, ValueReferenceParam<bool>>();
            Container.BindSignalToCommandWithoutArg<OnGraphicsQualityChangedSignal, UpdateGameplaySettingsWindowCommand, ValueReferenceParam<int>>();
            // This binding depends on HudInstaller having declared
            // OpenGameplaySettingsWindowSignal.
            Container.BindSignalToCommand<OpenGameplaySettingsWindowSignal, ShowGameplaySettingsWindowCommand>();
            Container.BindSignalToCommand<HideGameplaySettingsWindowSignal, HideGameplaySettingsWindowCommand>();
            Container.BindSignalToCommand<OpenDoYouWantExitMatchWindowSignal, ShowDoYouWantExitMatchWindowCommand>();

            Container.BindViewModel<GameplaySettingsWindow>();
            Container.BindViewModel<DoYouWantExitMatchWindow>();
        }
    }
}
