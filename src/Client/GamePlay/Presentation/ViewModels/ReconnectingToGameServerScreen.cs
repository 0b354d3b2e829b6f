/*
 * Window shown while reconnecting to the game server. It mutes gameplay sound effects while
 * visible and restores them when hidden.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    /// <summary>
    /// Empty type used only as this window's model parameter.
    /// </summary>
    public class ReconnectingModel {}
    
    [Binding]
    public class ReconnectingToGameServerScreen : Window<ReconnectingModel>
    {
        private readonly SoundsConfig _soundConfig;
        private readonly ISoundManager _soundManager;
        private readonly ILocalizationService _localizationService;

        public ReconnectingToGameServerScreen(IView view, IViewModelBinding binding, 
            SoundsConfig soundConfig, ISoundManager soundManager, ILocalizationService localizationService) : base(view, binding)
        {
            _soundConfig = soundConfig;
            _soundManager = soundManager;
            _localizationService = localizationService;
        }
        
        [Binding]
        public ILocalizationService LocalizationService => _localizationService;

        protected override void OnViewHide()
        {
            base.OnViewHide();
            
            // Restores the volume configured in SoundsConfig, not whatever value was set before
            // the window appeared.
            _soundManager.GameplaySfxVolume = _soundConfig.SfxGameplayVolume;
        }

        protected override void OnViewShow()
        {
            base.OnViewShow();
            
            // Runs after the base show handling, so gameplay effects stay silent for as long as
            // the window is visible.
            _soundManager.GameplaySfxVolume = 0;
        }
    }
}
