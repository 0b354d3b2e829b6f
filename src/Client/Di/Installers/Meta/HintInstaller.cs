/*
 * Sets up hints: a storage service and its two data converters, a HintsConfig copy, and
 * signal-to-command hooks that run after authorization, on server config updates, and when hint
 * storage is reported empty.
 */
using Aftermath.Client.Adapters;
using Aftermath.Client.Commands.Startup;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ServerConfigs;
using Aftermath.ClientConfigs.Hints;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public class HintInstaller : Installer<HintInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignalWithInterfaces<HintStorageIsEmptySignal>();
            
            // BindInterfacesTo exposes each class only through the interfaces it implements, not
            // through its own concrete type, and makes each one a single instance.
            Container.BindInterfacesTo<HintMetaStorageService>().AsSingle();
            Container.BindInterfacesTo<SerializeStorageDataConverter>().AsSingle();
            Container.BindInterfacesTo<DeserializeStorageDataConverter>().AsSingle();
            
            // FromNewScriptableObjectResource injects a new copy of the Resources asset, so
            // runtime changes to HintsConfig stay on that copy.
            Container.Bind<HintsConfig>().FromNewScriptableObjectResource("HintsConfig").AsSingle();
            Container.BindSignalToCommand<OnAuthorizationCompletedSignal, HintStorageCommand>();
            
            Container.Bind<IMetaHintsConfigToGameHintsAdapter>().To<MetaHintsConfigToGameHintsAdapter>().AsSingle();
            // ServerConfigModelUpdatedSignal is handed to InitHintsFromConfigCommand with
            // ValueReferenceParam<bool> as the parameter type.
            Container.BindSignalToCommand
                <ServerConfigModelUpdatedSignal, InitHintsFromConfigCommand, ValueReferenceParam<bool>>();
            
            
            // HintStorageIsEmptySignal is declared at the top of this method and triggers
            // AdaptHintConfigOnStartCommand with no payload.
            Container.BindSignalToCommand<HintStorageIsEmptySignal, AdaptHintConfigOnStartCommand>();
        }
    }
}
