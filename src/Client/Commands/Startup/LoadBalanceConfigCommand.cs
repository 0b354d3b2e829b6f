/*
 * Loads the server client config and publishes whether it changed. The constructor subscribes
 * OnConfigLoaded to the loaded event, Execute asks the provider to load, and when the event fires
 * the handler records a funnel step, swaps the new config into ServerConfigModel and dispatches a
 * change flag through IServerConfigModelUpdatedAction.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Di;
using Aftermath.Client.Models;
using Aftermath.Client.Services.ServerConfigs;
using Aftermath.Client.Signals.ServerConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Startup
{
    public class LoadBalanceConfigCommand : ICommand
    {
        private readonly IServerConfigProvider _serverConfigProvider;
        private readonly ServerConfigModel _serverConfigModel;
        private readonly IServerConfigModelUpdatedAction _serverConfigModelUpdatedAction;
        private readonly IAppStartFunnelCollector _appStartFunnelCollector;

        public LoadBalanceConfigCommand(ServerConfigModel serverConfigModel,
            IServerConfigLoadedEvent configLoadedEvent,
            IServerConfigProvider serverConfigProvider,
            IServerConfigModelUpdatedAction serverConfigModelUpdatedAction,
            IAppStartFunnelCollector appStartFunnelCollector)
        {
            _serverConfigModel = serverConfigModel;
            _serverConfigProvider = serverConfigProvider;
            _serverConfigModelUpdatedAction = serverConfigModelUpdatedAction;
            _appStartFunnelCollector = appStartFunnelCollector;
            // Subscribing in the constructor means the handler is in place before Execute starts
            // the load, so a load that completes at once is still seen.
            configLoadedEvent.AddListener(OnConfigLoaded);
        }

        #region ICommand implementation
        public void Execute()
        {
            _serverConfigProvider.LoadServerConfig();
        }
        #endregion

        private void OnConfigLoaded(com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfig clientMetaConfig)
        {
            _appStartFunnelCollector.OnClientConfigLoaded();
            // The old config is kept before the swap because the change test below compares it
            // with the new one.
            var oldConfig = _serverConfigModel.ClientMetaConfig;
            _serverConfigModel.ClientMetaConfig = clientMetaConfig;

            // A missing previous config counts as a change; otherwise only differing hash codes
            // do, so two configs with equal hashes are reported as unchanged. On the first load
            // oldConfig is null and the flag is true.
            var isChanged = oldConfig == null || oldConfig.GetHashCode() != clientMetaConfig.GetHashCode();
            _serverConfigModelUpdatedAction.Dispatch(new ValueReferenceParam<bool>(isChanged));
        }
    }
}
