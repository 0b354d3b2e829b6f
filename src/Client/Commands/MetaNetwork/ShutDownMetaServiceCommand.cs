/*
 * When executed, asks the meta network service to shut down its meta service. It holds no state
 * besides the injected service and does nothing else.
 */
namespace Aftermath.Client.Commands.MetaNetwork
{
    using Aftermath.IoC.Commands;
    using Aftermath.Client.Services.Network;

    public sealed class ShutDownMetaServiceCommand : ICommand
    {
        private readonly IMetaNetworkService _metaNetworkService;

        public ShutDownMetaServiceCommand(IMetaNetworkService metaNetworkService)
        {
            _metaNetworkService = metaNetworkService;
        }

        public void Execute()
        {
            _metaNetworkService.ShutDownMetaService();
        }
    }
}
