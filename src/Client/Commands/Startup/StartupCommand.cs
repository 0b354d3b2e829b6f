/*
 * Drives application startup from splash screen to authentication. Execute starts the application
 * service, shows the splash window and launches localization; whether that launch succeeds or
 * fails, the same handler shows the loader window and checks the meta service. If the service is
 * already up, the authenticated action is dispatched at once; if it is down, a coroutine
 * subscribes to the service's status changes and restarts the connection watcher, and the first
 * status report of "up" unsubscribes the handler and dispatches authentication. The constructor
 * reports the app start to the funnel collector when the command is created.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Application;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Startup
{
    public sealed class StartupCommand : ICommand
    {
        private readonly IView _splashWindow;
        private readonly IView _loaderWindow;
        private readonly IAuthenticatedAction _authenticatedAction;
        private readonly ILocalizationService _localizationService;
        private readonly IMetaNetworkService _meta;
        private readonly IConnectionWatcher _connectionWatcher;
        private readonly IAsyncProcessor _asyncProcessor;
        private readonly IApplicationService _applicationService;
        private readonly PS.BuildInfo.Infrastructure.BuildInfo _buildInfo;

        public StartupCommand(
            SplashWindow splashWindow,
            LoaderWindow loaderWindow,
            IAuthenticatedAction authenticatedAction,
            ILocalizationService localizationService,
            IMetaNetworkService meta,
            IConnectionWatcher connectionWatcher,
            IAsyncProcessor asyncProcessor,
            IApplicationService applicationService,
            IAppStartFunnelCollector appStartFunnelCollector)
        {
            _splashWindow = splashWindow;
            _loaderWindow = loaderWindow;
            _authenticatedAction = authenticatedAction;
            _localizationService = localizationService;
            _meta = meta;
            _connectionWatcher = connectionWatcher;
            _asyncProcessor = asyncProcessor;
            _applicationService = applicationService;
            appStartFunnelCollector.OnAppStart();
        }

        private void OnMetaServiceUp(bool isServiceUp)
        {
            // Reports of the service being down are ignored and the handler stays subscribed,
            // waiting for a later "up" report.
            if(!isServiceUp)
                return;
            // Unsubscribing before dispatching ensures a later "up" status does not dispatch
            // authentication a second time.
            _meta.StatusChanged -= OnMetaServiceUp;
            _authenticatedAction.Dispatch();
        }

        #region LocaliztionServiceLaunchDelegates

        private void OnLocalizationServiceLaunchSuccess()
        {
            _loaderWindow.Show();        

            // When the service is down, the coroutine path waits for it; otherwise the handler is
            // called directly with true, taking the same dispatch path as a status change.
            if (_meta.IsServiceDown)
            {
                _asyncProcessor.StartCoroutine(StartupMeta());
            }
            else
            {                
                OnMetaServiceUp(true);
            }
        }

        private void OnLocalizationServiceLaunchFailure()
        {
            // A localization failure does not stop startup; it continues exactly as on success.
            OnLocalizationServiceLaunchSuccess();
            
        }

        #endregion

        #region ICommand implementation

        void ICommand.Execute()
        {
            _applicationService.Start();
            _splashWindow.Show();
            var dispatcher = UnityThreadHelper.Dispatcher;
            _localizationService.Launch(OnLocalizationServiceLaunchSuccess, OnLocalizationServiceLaunchFailure);
            
            if (_buildInfo != null)
            {
            }
        }
        #endregion

        private System.Collections.IEnumerator StartupMeta()
        {
            // Waits one frame, so the subscription and the watcher restart run on a later frame
            // rather than inside the localization callback.
            yield return null;
            _meta.StatusChanged += OnMetaServiceUp;
            // Ending the watch before starting it restarts monitoring even when a watch is already
            // running.
            _connectionWatcher.EndWatch();
            _connectionWatcher.StartWatch();
        }
    }
}
