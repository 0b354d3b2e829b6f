/*
 * Backs the connection lost screen with an empty model. It gives its bindings localization and
 * offers one command that restarts the application through the application service.
 */
using UnityWeld.Binding;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Application;

using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    /// <summary>
    /// Has no members; it only gives the screen a model type to be updated with.
    /// </summary>
    public sealed class ConnectionLostScreenModel
    {
    
    }

    [Binding]
    public sealed class ConnectionLostScreen : Window<ConnectionLostScreenModel>
    {
        private readonly IApplicationService _applicationService;
        private readonly ILocalizationService _localizationService;

        #region Creators

        public ConnectionLostScreen(IView view, IViewModelBinding binding, IApplicationService applicationService, ILocalizationService localizationService) : base(view, binding)
        {
            _applicationService = applicationService;
            _localizationService = localizationService;
        }

        #endregion

        #region Bindings

        [Binding]
        public ILocalizationService LocalizationService
        {
            get
            {
                return _localizationService;
            }
        }


        #region Commands

        /// <summary>
        /// Recovery is left entirely to the application service; the screen is never hidden here.
        /// </summary>
        [Binding]
        public void OnReloadApp() 
        {
            _applicationService.Restart();
        }

        #endregion

        #endregion
    }
}
