/*
 * Passes the supplied meta connection to the meta network service's SetMetaConnection with no
 * checks or extra logic, so a null connection is forwarded unchanged.
 */
namespace Aftermath.Client.Commands.MetaNetwork
{
    using IoC.Commands;
    using Services.Network;

    public sealed class SetupMetaConnectionToSelectedFunnelCommand : ICommand<IMetaConnection>
    {
        private readonly IMetaNetworkService _metaNetworkService;

        public SetupMetaConnectionToSelectedFunnelCommand(IMetaNetworkService metaNetworkService)
        {
            _metaNetworkService = metaNetworkService;
        }


        public void Execute(IMetaConnection connection)
        {
            _metaNetworkService.SetMetaConnection(connection);
        }
    }
}
