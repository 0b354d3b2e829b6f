/*
 * A window whose one bindable action closes it and then dispatches the leave-gameplay signal. The
 * injected localization service is exposed as a bindable property for the view, and the base
 * Window receives the view and binding.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    /// <summary>
    /// Shown when every reconnect attempt failed; its one action leaves the match.
    /// </summary>
    [Binding]
    public sealed class DisconnectedFromGameServerScreen : Window<DisconnectedModel>
    {
        private readonly ILeaveGameplayAction _leaveGameplayAction;
        private readonly ILocalizationService _localizationService;

        public DisconnectedFromGameServerScreen(IView view, IViewModelBinding binding,
            ILeaveGameplayAction leaveGameplayAction, ILocalizationService localizationService) : base(view, binding)
        {
            _leaveGameplayAction = leaveGameplayAction;
            _localizationService = localizationService;
        }

        /// <summary>
        /// Read-only passthrough of the injected service, so bound view elements can reach it.
        /// </summary>
        [Binding]
        public ILocalizationService LocalizationService => _localizationService;

        [Binding]
        public void LeaveMatch()
        {
            // Hiding precedes dispatch, so any handler run during Dispatch sees this window
            // already hidden.
            Hide();
            _leaveGameplayAction.Dispatch();
        }
    }
}
