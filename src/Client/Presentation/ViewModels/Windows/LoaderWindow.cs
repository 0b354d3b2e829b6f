/*
 * Shows a loading window only after a delay taken from ClientConfig.ShowLoaderDelaySeconds. If
 * Hide comes before the delay runs out, the view is never shown. Show marks the window shown and
 * starts a coroutine that waits, then calls the base Show only if the window is still marked
 * shown. Hide clears the flag and stops that coroutine.
 */
using System.Collections;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    /// <summary>
    /// Carries no data; the window only needs a model type.
    /// </summary>
    public sealed class LoaderWindowModel
    {
    }
    
    [Binding]
    public sealed class LoaderWindow : Window<LoaderWindowModel>
    {
        private readonly ILocalizationService _localizationService;
        private readonly IAsyncProcessor _asyncProcessor;
        private readonly float _showDelaySeconds;

        /// <summary>
        /// The running delay coroutine, kept so Hide can stop it.
        /// </summary>
        private IEnumerator _delay;
        
        public LoaderWindow(IView view, IViewModelBinding binding, ILocalizationService localizationService, IAsyncProcessor asyncProcessor, ClientConfig config) : base(view, binding)
        {
            _localizationService = localizationService;
            _asyncProcessor = asyncProcessor;
            _showDelaySeconds = config.ShowLoaderDelaySeconds;
        }
        
        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }

        public override void Show()
        {
            // Repeated calls return early, so only one delay coroutine runs at a time.
            if (IsShow)
            {
                return;
            }
            
            IsShow = true;
            _asyncProcessor.StartCoroutine(_delay = DelayCoroutine());
        }

        public override void Hide()
        {
            if (!IsShow)
            {
                return;
            }
            
            IsShow = false;
            // Cancels a pending delay so it cannot show the view after a hide.
            _asyncProcessor.StopCoroutine(_delay);
            base.Hide();
        }

        private IEnumerator DelayCoroutine()
        {
            yield return new WaitForSeconds(_showDelaySeconds);

            // Checked again after the wait in case Hide ran while the coroutine was stopped or
            // finishing.
            if (IsShow)
            {
                base.Show();
            }
        }
    }
}
