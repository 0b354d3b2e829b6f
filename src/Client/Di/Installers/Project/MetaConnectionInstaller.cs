/*
 * Wires the client's connection to the meta server: connection parameters built from a serialized
 * config, a websocket connection and its factory, a watcher with reconnection settings, the meta
 * network service, and funnel selection and account services. The config's UseEndpointSelection
 * flag picks which funnel list provider is bound, so the two setups differ only in that branch.
 * Connection up, down, lost and funnel-selected signals are declared here. A down signal runs
 * ShutDownMetaServiceCommand, and a funnel-selected signal hands its IMetaConnection to
 * SetupMetaConnectionToSelectedFunnelCommand.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Commands.MetaNetwork;
using Aftermath.Client.Models;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.Client.Signals.MetaNetwork;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Project
{
    public sealed class MetaConnectionInstaller : MonoInstaller<MetaConnectionInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IProvider<MetaConnectionParameters>>().To<MetaConnectionParametersProvider>().AsSingle();
            // This parameters instance is visible only to MetaConnectionParametersProvider; other
            // classes get parameters through IProvider<MetaConnectionParameters>.
            Container.Bind<MetaConnectionParameters>().FromInstance(new MetaConnectionParameters
                {
                    Endpoint = _config._endpoint,
                    PingInterval = _config._pingInterval,
                    Timeout = _config._connectionRequestTimeoutSeconds
                })
                .WhenInjectedInto<MetaConnectionParametersProvider>();
            // Transient, so every resolve builds a fresh WebsocketConnection.
            Container.Bind<IMetaConnection>().To<WebsocketConnection>().AsTransient();
            Container.Bind<IFactory<MetaConnectionParameters, IMetaConnection>>().To<MetaConnectionFactory>().AsSingle();
            Container.Bind<WebsocketConnectionWatcher.Parameters>().FromInstance(new WebsocketConnectionWatcher.Parameters
                {
                    ReconnectionTimeoutInSeconds = _config._metaReconnectionTimeoutInSeconds,
                    DelayBeforeReconnectionInSeconds = _config._metaDelayBeforeReconnectionInSeconds
                })
                .WhenInjectedInto<WebsocketConnectionWatcher>();
            Container.BindInterfacesTo<WebsocketConnectionWatcher>().AsSingle();
            Container.DeclareSignalWithInterfaces<MetaConnectionLostSignal>();
            Container.DeclareSignalWithInterfaces<OnMetaConnectionDownSignal>();
            Container.DeclareSignalWithInterfaces<OnMetaConnectionUpSignal>();
            Container.DeclareSignalWithInterfaces<OnMetaFunnelSelectedSignal, IMetaConnection>();
            Container.BindSignalToCommand<OnMetaConnectionDownSignal, ShutDownMetaServiceCommand>();
            Container.BindSignalToCommand<OnMetaFunnelSelectedSignal, SetupMetaConnectionToSelectedFunnelCommand, IMetaConnection>();
            Container.Bind<MetaPingResolver>().ToSelf().AsTransient();
            Container.BindFactory<MetaPingResolver, MetaPingResolver.Factory>();
            // All four contracts map to the same concrete type with AsSingle, so they share one
            // MetaNetworkService, and the IDisposable binding lets the container dispose it.
            Container.Bind<IMetaNetworkService>().To<MetaNetworkService>().AsSingle();
            Container.Bind<IProtoRestService>().To<MetaNetworkService>().AsSingle();
            Container.Bind<IProtoNotificationService>().To<MetaNetworkService>().AsSingle();
            Container.Bind<IDisposable>().To<MetaNetworkService>().AsSingle();
            Container.BindInterfacesAndSelfTo<FunnelSelectionService>().AsSingle();

            if (_config.UseEndpointSelection)
            {
                Container.Bind<IFunnelsListProvider>().To<FunnelsListProvider>().AsSingle();
                // With endpoint selection on, FunnelsListProvider receives the endpoint list and
                // the production address format; the conditional bindings keep these plain List
                // and string values away from other classes.
                Container.Bind<List<string>>().FromInstance(_config.EndpointsList).WhenInjectedInto<FunnelsListProvider>();
                Container.Bind<String>().FromInstance(_config.ProductionFunnelAddressFormat).WhenInjectedInto<FunnelsListProvider>();
            }
            else
            {
                Container.Bind<IFunnelsListProvider>().To<DevelopFunnelsListProvider>().AsSingle();
                // Without selection, the single configured endpoint is the only funnel source.
                Container.Bind<string>().FromInstance(_config._endpoint).WhenInjectedInto<DevelopFunnelsListProvider>();
            }
            

            Container.BindModel<SessionModel>();
            Container.BindModel<ServerConfigModel>();
            Container.Bind<IAccountService>().To<AccountService>().AsSingle();

            UnityThreadHelper.Dispatcher.Dispatch((() => {}));
        }

        /// <summary>
        /// Must be assigned in the inspector; every config value used above is read from it during
        /// InstallBindings.
        /// </summary>
        [SerializeField]
        private MetaConnectionConfig _config;
    }
}
