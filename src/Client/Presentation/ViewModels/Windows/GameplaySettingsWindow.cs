/*
 * Adds in-match commands to the shared settings window. The constructor hands the joystick,
 * localization, config, music, sound effect, graphics and hints dependencies to SettingsWindowBase
 * and keeps only the hide and exit-confirmation actions. Exiting hides settings before opening the
 * exit confirmation window, whose cancel command opens settings again.
 */
using UnityWeld.Binding;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.ClientConfigs;
using Aftermath.Client.GamePlay.Signals;

using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class GameplaySettingsWindow : SettingsWindowBase
    {
        private readonly IHideGameplaySettingsWindowAction   _hideGameplaySettingsWindowAction;
        private readonly IOpenDoYouWantExitMatchWindowAction _doYouWantExitMatchWindowAction;

        #region Creators

        public GameplaySettingsWindow(
                IView view, 
                IViewModelBinding binding,
                IHideGameplaySettingsWindowAction hideGameplaySettingsWindowAction,
                ITryChangeJoystickTypeAction tryChangeJoystickTypeAction,
                ILocalizationService localizationService,
                IOpenDoYouWantExitMatchWindowAction doYouWantExitMatchWindowAction,
                SettingsWindowConfig settingsWindowConfig,
                IChangeMusicActivityAction changeMusicActivityAction,
                IChangeSFXActivityAction changeSfxActivityAction,
                IChangeGraphicsQualityAction changeGraphicsQualityAction,
                IChangeShowingHintsAction changeShowingHintsAction) : base(
                    view, 
                    binding, 
                    tryChangeJoystickTypeAction, 
                    localizationService,
                    settingsWindowConfig,
                    changeMusicActivityAction,
                    changeSfxActivityAction,
                    changeGraphicsQualityAction,
                    changeShowingHintsAction)
        {
            _hideGameplaySettingsWindowAction = hideGameplaySettingsWindowAction;
            _doYouWantExitMatchWindowAction = doYouWantExitMatchWindowAction;
        }
        #endregion

        #region Bindings

        #region Commands

        [Binding]
        public void ExitGamePlay()
        {
            // Settings are hidden first so that only the confirmation window stays open; its
            // Cancel command dispatches the settings open action to return here.
            _hideGameplaySettingsWindowAction.Dispatch();
            _doYouWantExitMatchWindowAction.Dispatch();
        }


        [Binding]
        public void HideSettings()
        {
            // Only hides the window; no settings change is dispatched here.
            _hideGameplaySettingsWindowAction.Dispatch();
        }

        #endregion

        #endregion
    }
}
