/*
 * When executed, starts the meta service through the injected meta network service. It holds no
 * other state and adds no logic around the call.
 */
namespace Aftermath.Client.Commands.MetaNetwork
{
    using IoC.Commands;
    using Services.Network;

    public sealed class StartMetaServiceCommand : ICommand
    {
        private readonly IMetaNetworkService _metaNetworkService;
        
        public StartMetaServiceCommand(IMetaNetworkService metaNetworkService)
        {
            _metaNetworkService = metaNetworkService;
        }

        public void Execute()
        {
            _metaNetworkService.StartMetaService();
        }
    }
}
