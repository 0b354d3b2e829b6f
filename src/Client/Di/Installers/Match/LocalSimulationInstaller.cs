/*
 * Switches a match to an in-process simulation when the serialized config enables it. A MatchInfo
 * is always ensured first. If no outer context supplied one, the config's copy is bound, and that
 * fact travels as a bool to LocalMatchNetworkUpdater. When enabled, the server connection bindings
 * are swapped for a local connection, game logic and a network strategy wrapped by
 * BadMatchNetworkSimulator. Server and debug configs are decoded from gzip-compressed protobuf
 * bytes in the config whenever they are resolved.
 */
using System.Collections.Generic;
using System.IO;
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Services.Network.Gameplay;
using Aftermath.Common;
using Aftermath.Common.Analytics;
using Aftermath.Common.ConfigParams;
using Aftermath.Common.ConfigParams.Map.Convert;
using Aftermath.Common.ConfigParams.Map.Packing.Json;
using Aftermath.Common.ConfigParams.Settings;
using Aftermath.Common.Logging;
using Aftermath.Common.Match;
using com.solvovel.aftermath.gameconfig.model.game.debug.transport;
using com.solvovel.aftermath.gameconfig.model.game.transport;
using Ionic.Zlib;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
  public sealed class LocalSimulationInstaller : MonoInstaller<LocalSimulationInstaller>
  {
    [SerializeField] private LocalSimulationConfig _config;

    public override void InstallBindings()
    {
      // Stays false when a parent installer already bound MatchInfo, and becomes true only when
      // the config's own MatchInfo is used.
      var profileIsCustom = false;
      if (!Container.HasBinding<MatchInfo>())
      {
        Container.Bind<MatchInfo>().FromInstance(_config.MatchInfo);
        profileIsCustom = true;
      }

      // The MatchInfo binding above runs before this check, so a MatchInfo is available even when
      // local simulation is disabled.
      if (!_config.Enabled)
      {
        return;
      }


      // Removes any server-side bindings first, so the local ones below are the only candidates
      // and a single resolve does not meet two bindings.
      Container.Unbind<IGameplayConnection>();
      Container.Unbind<GameplayServerConnection>();

      Container.Bind<IGameplayConnection>().To<GameplayLocalConnection>().AsSingle();
      Container.BindInterfacesAndSelfTo<LocalMatchNetworkUpdater>().AsSingle();
      // The condition limits this bare bool to LocalMatchNetworkUpdater, so no other bool
      // injection in the container picks it up.
      Container.Bind<bool>().FromInstance(profileIsCustom).WhenInjectedInto<LocalMatchNetworkUpdater>();
      Container.Bind<IAnalytics>().To<NullAnalytics>().AsSingle();
      Container.BindInterfacesAndSelfTo<MatchLoop>().AsSingle();
      Container.BindInterfacesAndSelfTo<GameLogic>().AsSingle();
      // Takes GameState from the GameLogic singleton, so every consumer shares the exact instance
      // that GameLogic mutates.
      Container.Bind<GameState>().FromMethod(ctx => ctx.Container.Resolve<GameLogic>().GameState).AsSingle();
      Container.BindInterfacesAndSelfTo<ClientsManager>().AsSingle();
      Container.BindInterfacesAndSelfTo<Net>().AsSingle();
      // One strategy instance serves as IServerEmulator and, only for BadMatchNetworkSimulator, as
      // IMatchNetwork. The simulator then sits in front of it using the BadNetSimulation profile.
      Container.Bind<LocalMatchNetworkStrategy>().AsSingle();
      Container.Bind<IServerEmulator>().To<LocalMatchNetworkStrategy>().FromResolve();
      Container.Bind<IMatchNetwork>().To<LocalMatchNetworkStrategy>().FromResolve()
        .WhenInjectedInto<BadMatchNetworkSimulator>();
      Container.Bind<BadMatchNetworkSimulator.Profile>().FromInstance(_config.BadNetSimulation)
        .WhenInjectedInto<BadMatchNetworkSimulator>();
      Container.BindInterfacesAndSelfTo<BadMatchNetworkSimulator>().AsSingle();
      Container.Bind<GameLog>().ToSelf().AsSingle();
      // Consumers must ask for the id "JsonMapUnpacker" to get this binding.
      Container.Bind<IDataUnpacker>().WithId("JsonMapUnpacker").To<JsonMapUnpacker>().AsSingle();
      Container.BindInterfacesAndSelfTo<MapConverter>().AsSingle();


      // With no scope call this uses Zenject's default transient scope, so each resolve
      // decompresses and parses CommonConfig again.
      Container.Bind<GameServerConfig>().FromMethod(ctx =>
      {
        GameServerConfig gameServerConfig;
        using (var memoryStream = new MemoryStream(_config.CommonConfig))
        {
          using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
          {
            gameServerConfig = GameServerConfig.Parser.ParseFrom(gZipStream);
            UnityEngine.Debug.Log($"Using server config version {gameServerConfig.BuildVersion}");
          }
        }

        return gameServerConfig;
      });

      // The map name is read from the active scene at resolve time, so it reflects whichever scene
      // is loaded when LocalMatchNetworkUpdater is created.
      Container.Bind<List<IDataUnpacker>>().FromMethod(ctx =>
      {
        var mapName = SceneManager.GetActiveScene().name;
        var gameServerConfig = ctx.Container.Resolve<GameServerConfig>();

        return new List<IDataUnpacker>
        {
          new MapNameConverter(mapName),
          new RuleSettingsConvertor(gameServerConfig),
          new StatsConvertor(gameServerConfig),
          new JsonMapUnpacker(new MapConverter(), new LocalConfigJsonMapProvider(_config)),
          new GameIdConverter("testId"),
          new MapSettingsConverter(gameServerConfig)
        };
      }).WhenInjectedInto<LocalMatchNetworkUpdater>();

      // Decoded the same way as the common config, but visible only to LocalMatchNetworkUpdater.
      Container.Bind<GameServerDebugConfig>().FromMethod(ctx =>
      {
        GameServerDebugConfig serverConfig;
        using (var memoryStream = new MemoryStream(_config.DebugConfig))
        {
          using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
          {
            serverConfig = GameServerDebugConfig.Parser.ParseFrom(gZipStream);
          }
        }

        return serverConfig;
      }).WhenInjectedInto<LocalMatchNetworkUpdater>();

      Container.Bind<List<GamePlay.LocalSimulation.Models.LocalPlayerModel>>().FromInstance(_config.Bots).AsSingle();

      // As with MatchInfo, an outer binding of the player model takes precedence over the config's
      // model.
      if (!Container.HasBinding<GamePlay.LocalSimulation.Models.LocalPlayerModel>())
      {
        Container.Bind<GamePlay.LocalSimulation.Models.LocalPlayerModel>().FromInstance(_config.PlayerModel).AsSingle();
      }

      Container.Bind<LocalSimulationConfig>().FromInstance(_config).AsSingle();
    }
  }
}
