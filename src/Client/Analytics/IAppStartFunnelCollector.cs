/*
 * Receives one callback for each app start milestone, for funnel analytics.
 */
namespace Aftermath.Client.Analytics
{
    public interface IAppStartFunnelCollector
    {
        void OnAppStart();

        void OnClientConfigLoaded();

        void OnMainWindow();

        void OnConnectedToMeta();
    }
}
