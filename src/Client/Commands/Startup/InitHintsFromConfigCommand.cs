/*
 * Rebuilds the stored hint data from the client meta config whenever it is told the config
 * changed. The command takes a boolean change flag of the same kind LoadBalanceConfigCommand
 * dispatches, converts ServerConfigModel.ClientMetaConfig through the hints adapter, and replaces
 * StorageHintData.Hints with the result.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.Di;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.Models;
using Aftermath.Client.Services.ServerConfigs;
using Aftermath.IoC.Commands;
using Zenject;

namespace Aftermath.Client.Commands.Startup
{
    public class InitHintsFromConfigCommand : ICommand<ValueReferenceParam<bool>>
    {
        private readonly ServerConfigModel _serverConfigModel;
        private readonly IMetaHintsConfigToGameHintsAdapter _adapter;
        private readonly StorageHintData _storageHintData;

        public InitHintsFromConfigCommand(ServerConfigModel serverConfigModel,
            IMetaHintsConfigToGameHintsAdapter adapter,
            StorageHintData storageHintData)
        {
            _serverConfigModel = serverConfigModel;
            _adapter = adapter;
            _storageHintData = storageHintData;
        }

        public void Execute(ValueReferenceParam<bool> isChanged)
        {
            // A false flag leaves the previously adapted hints in place, so unchanged configs are
            // not converted again.
            if(!isChanged.Value)
                return;
            _storageHintData.Hints = _adapter.Adapt(_serverConfigModel.ClientMetaConfig);
        }
    }
}
