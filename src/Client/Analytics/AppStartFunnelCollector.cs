/*
 * Reports app start steps to analytics as a fixed chain None, Started_01, ConnectedToMeta_02,
 * ClientConfigLoaded_03, MainWindowLoaded_04, each with the milliseconds since the previous step.
 * The stopwatch starts at construction, so the first step is timed from then. A call whose
 * predecessor step has not been reached, or a repeated call, is ignored.
 */
using System.Diagnostics;

namespace Aftermath.Client.Analytics
{
    public sealed class AppStartFunnelCollector : IAppStartFunnelCollector
    {
        private readonly IClientAnalytics _analytics;

        private Stopwatch _stopwatch = new Stopwatch();

        /// <summary>
        /// Defaults to None, the only state OnAppStart accepts.
        /// </summary>
        private AppStartStep _current;

        public AppStartFunnelCollector(IClientAnalytics analytics)
        {
            _analytics = analytics;
            _stopwatch.Start();
        }

        void IAppStartFunnelCollector.OnClientConfigLoaded()
        {
            ReportStatus(requiredCurrentStatus: AppStartStep.ConnectedToMeta_02,
                         newStatus: AppStartStep.ClientConfigLoaded_03);
        }

        void IAppStartFunnelCollector.OnMainWindow()
        {
            ReportStatus(requiredCurrentStatus: AppStartStep.ClientConfigLoaded_03,
                         newStatus: AppStartStep.MainWindowLoaded_04);
        }

        void IAppStartFunnelCollector.OnAppStart()
        {
            ReportStatus(requiredCurrentStatus: AppStartStep.None,
                         newStatus: AppStartStep.Started_01);
        }

        void IAppStartFunnelCollector.OnConnectedToMeta()
        {
            ReportStatus(requiredCurrentStatus: AppStartStep.Started_01,
                         newStatus: AppStartStep.ConnectedToMeta_02);
        }

        private void ReportStatus(AppStartStep requiredCurrentStatus, AppStartStep newStatus)
        {
            if (_current != requiredCurrentStatus)
                return;

            _current = newStatus;

            var elapsedMilliseconds = _stopwatch.ElapsedMilliseconds;
            _analytics.TrackAppStartFunnel(_current, elapsedMilliseconds);

            _stopwatch.Reset();

            // After the last step the stopwatch stays reset and stopped, since no further step can
            // pass the check above.
            if (_current == AppStartStep.MainWindowLoaded_04)
                return;

            _stopwatch.Start();
        }
    }
}
