/*
 * Applies the outcome of an ambiguous sign-in. It wipes local storage but keeps the install token,
 * and stores the chosen account id and the listed account ids as preferred accounts. It then swaps
 * the progress-saving window for the loader and dispatches the profile-selected action.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Presentation.ViewModels.Windows.ProgressSaving;
using Aftermath.Client.Services;
using Aftermath.Client.Services.LocalStorage;
using Aftermath.Client.Signals.Authentification;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Authentification
{
    public sealed class AmbiguousAuthenticationResolveCommand : ICommand<AmbiguosResolvingState>
    {
        private readonly IAccountIdService _accountIdService;
        private readonly IAuthProfileSelectedAction _profileSelectedAction;
        private readonly IInstallTokenService _installTokenService;
        private readonly IStorageService _storageService;
        private readonly IView _loaderWindow;
        private readonly IView _progressSavingWindow;

        public AmbiguousAuthenticationResolveCommand(
            IAccountIdService accountIdService,
            LoaderWindow loaderWindow,
            ProgressSavingWindow progressSavingWindow,
            IAuthProfileSelectedAction profileSelectedAction,
            IStorageService storageService,
            IInstallTokenService installTokenService
            )
        {
            _accountIdService = accountIdService;
            _profileSelectedAction = profileSelectedAction;
            _storageService = storageService;
            _installTokenService = installTokenService;

            _loaderWindow = loaderWindow;
            _progressSavingWindow = progressSavingWindow;
        }

        public void Execute(AmbiguosResolvingState state)
        {
            // The token is read before Clear and written back after it, so it survives the wipe.
            var currentInstallToken = _installTokenService.Get();
            _storageService.Clear();
            _installTokenService.Set(currentInstallToken, true);
            // When the state comes from AmbiguousAuthenticationDecisionCommand, this id is null if
            // no listed account held a player.
            _accountIdService.Set(state.AccoundId, true);
            _accountIdService.SetPrefferedAccounts(state.WasAccounts);
            _progressSavingWindow.Hide();
            _loaderWindow.Show();
            // Dispatch runs last, after the account id, preferred list and windows are set.
            _profileSelectedAction.Dispatch();
        }
    }
}
