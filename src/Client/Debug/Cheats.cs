/*
 * Connects the Lunar in-game console to debug tweaks. Static CVars act as editable console
 * variables, and their change delegates write into account, matchmaking, connection and local
 * simulation settings. Registered console actions restart the app, clear the account, load maps,
 * test crash reporting and more. Each time the console opens, current settings are copied back
 * into the CVars. The constructor hooks all of this up and Dispose undoes it; because the CVars
 * are static, the delegates added by each instance stay attached until that instance is disposed.
 */
using System;
using Aftermath.Client;
using Aftermath.Client.Analytics;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.GamePlay.LocalSimulation.Models;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Views.Aiming;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Application;
using Aftermath.ClientConfigs;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Services.Crashlytics;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Services.Network;
using Aftermath.Common.Match;
using LunarConsolePlugin;
using ZENRIVAN.Logs.Extensions.Lunar;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Debug
{

    [CVarContainer]
    public sealed class Cheats : IDisposable
    {
        #region Fields

        /// <summary>
        /// These CVars are static, so their values and attached delegates are shared by every
        /// instance. The first argument is the name shown in the console and the second is the
        /// default value.
        /// </summary>
        private static readonly CVar NewAccountId    = new CVar("Account ID", "", CFlags.None);
        private static readonly CVar NewIntsallToken = new CVar("Intsall Token", "", CFlags.None);
        
        private static readonly CVar TeamSize = new CVar("Team size", 1, CFlags.None);
        private static readonly CVar ServerAddress = new CVar("Server", "", CFlags.None);
        private static readonly CVar ConfigAddress = new CVar("Config", "", CFlags.None);

        private static readonly CVar LocalSimulation = new CVar("Local simulation", false, CFlags.None);
        private static readonly CVar LocalBotsEnabled = new CVar("Local Bots Enabled", true, CFlags.None);

        private static readonly CVar Map = new CVar("Map", "", CFlags.None);

        /// <summary>
        /// Latency, jitter, loss percent and max loss sequence feed the bad network simulation
        /// settings; their setters also push the values into a simulator resolved from the scene.
        /// </summary>
        private static readonly CVar Latency = new CVar("Latency", 0, CFlags.None);
        private static readonly CVar Jitter = new CVar("Jitter", 0, CFlags.None);
        private static readonly CVar LossPercent = new CVar("LossPercent", 0f, CFlags.None);
        private static readonly CVar MaxLossSequence = new CVar("MaxLossSequence", 0f, CFlags.None);

        private static readonly CVar DebugWindowVisible = new CVar("DebugWindowVisible", false, CFlags.None);

        private static readonly CVar Language = new CVar("Language", "", CFlags.None);
        private static readonly CVar HardLoadMap = new CVar("Hard load map", false, CFlags.None);
        #endregion

        #region Injections

        /// <summary>
        /// The config objects are written directly by the setters, so any other holder of the same
        /// instance sees the changes.
        /// </summary>
        private readonly IAccountIdService _accountIdService;
        private readonly ILunarConsole _lunar;
        private readonly IApplicationService _applicationService;
        private readonly DiContainer _diContainer;
        private readonly ISceneLoader _sceneLoader;
        private readonly MetaConnectionConfig _metaConnectionConfig;
        private readonly MatchmakingConfig _matchmakingConfig;
        private readonly LocalSimulationConfig _localSimulationConfig;
        private readonly IClientAnalytics _clientAnalytics;
        private readonly ICrashlyticsService _crashlyticsService;
        private readonly IMetaNetworkService _meta;
        private readonly IConnectionWatcher _connectionWatcher;
        private readonly IInstallTokenService _installTokenService;
        private readonly IView _debugWindow;
        private readonly ILocalizationService _localizationService;
        private readonly StorageHintData _storageHintData;

        #endregion

        #region Constructors

        public Cheats(ILunarConsole lunar, IAccountIdService accountIdService, IApplicationService applicationService, DiContainer diContainer, ISceneLoader sceneLoader, MetaConnectionConfig metaConnectionConfig, MatchmakingConfig matchmakingConfig, LocalSimulationConfig localSimulationConfig, IClientAnalytics clientAnalytics, ICrashlyticsService crashlyticsService, IMetaNetworkService meta, IConnectionWatcher connectionWatcher, IInstallTokenService installTokenService, DebugWindow debugWindow, ILocalizationService localizationService, StorageHintData storageHintData)
        {
            _lunar = lunar;
            _accountIdService = accountIdService;
            _applicationService = applicationService;
            _diContainer = diContainer;
            _sceneLoader = sceneLoader;
            _metaConnectionConfig = metaConnectionConfig;
            _matchmakingConfig = matchmakingConfig;
            _localSimulationConfig = localSimulationConfig;
            _clientAnalytics = clientAnalytics;
            _crashlyticsService = crashlyticsService;
            _meta = meta;
            _connectionWatcher = connectionWatcher;
            _installTokenService = installTokenService;
            _debugWindow = debugWindow;
            _localizationService = localizationService;
            _storageHintData = storageHintData;

            // Each CVar gets one setter on this instance; Dispose removes them again through
            // RemoveDelegates(this).
            NewAccountId.AddDelegate(SetAccountId);
            NewIntsallToken.AddDelegate(SetInstallToken);
            TeamSize.AddDelegate(SetTeamSize);
            LocalSimulation.AddDelegate(SetLocalSimulation);
            LocalBotsEnabled.AddDelegate(SetLocalBotsEnabled);
            ServerAddress.AddDelegate(SetServerAddress);
            ConfigAddress.AddDelegate(SetConfigAddress);
            Map.AddDelegate(SetMap);
            Latency.AddDelegate(SetLatency);
            Jitter.AddDelegate(SetJitter);
            LossPercent.AddDelegate(SetLossPercent);
            MaxLossSequence.AddDelegate(SetMaxLossSequence);

            DebugWindowVisible.AddDelegate(SwitchDebugWindowVisibility);

            Language.AddDelegate(SetLanguage);
            HardLoadMap.AddDelegate(SetHardLoadMap);

            // Without Lunar, the CVars are still hooked up, but no actions are registered. The
            // other setters still call _lunar and will fail on null.
            if (_lunar != null)
            {
                // OnConsoleOpened refreshes the CVars from the current settings each time the
                // console opens.
                _lunar.OnConsoleOpened = OnConsoleOpened;

                // Console actions are registered by display name, and Dispose unregisters them by
                // the same method references.
                _lunar.RegisterConsoleAction("Clear account",         ClearProgress);
                _lunar.RegisterConsoleAction("Restart application",   RestartApplication);
                _lunar.RegisterConsoleAction("Update config",         UpdateConfig);
                _lunar.RegisterConsoleAction("Load map",              LoadMap);
                _lunar.RegisterConsoleAction("Flush Analytics Events", FlushAnalyticsEvents);

                _lunar.RegisterConsoleAction("Crash", Crash);
                _lunar.RegisterConsoleAction("Throw Non Fatal", ThrowNonFatal);

                _lunar.RegisterConsoleAction("Change language", ChangeLanguage);
                _lunar.RegisterConsoleAction("Toggle aiming debug view", ToggleAimingDebugView);
                _lunar.RegisterConsoleAction("Clear hint progress", ClearHintProgress);
            }
        }

        #endregion

        #region Methods

        void IDisposable.Dispose()
        {
            if (_lunar != null)
            {
                // Dispose is an explicit interface implementation, so it runs only when called
                // through an IDisposable reference.
                _lunar.OnConsoleOpened = null;

                _lunar.UnregisterConsoleAction(ClearProgress);
                _lunar.UnregisterConsoleAction(RestartApplication);
                _lunar.UnregisterConsoleAction(UpdateConfig);
                _lunar.UnregisterConsoleAction(LoadMap);
                _lunar.UnregisterConsoleAction(FlushAnalyticsEvents);
                _lunar.UnregisterConsoleAction(Crash);
                _lunar.UnregisterConsoleAction(ThrowNonFatal);
                _lunar.UnregisterConsoleAction(ChangeLanguage);
                _lunar.UnregisterConsoleAction(ToggleAimingDebugView);
                _lunar.UnregisterConsoleAction(ClearHintProgress);
            }

            // Passing this removes only the delegates that belong to this instance, so the static
            // CVars can outlive it.
            NewAccountId.RemoveDelegates(this);
            NewIntsallToken.RemoveDelegates(this);
            TeamSize.RemoveDelegates(this);
            LocalSimulation.RemoveDelegates(this);
            LocalBotsEnabled.RemoveDelegates(this);
            ServerAddress.RemoveDelegates(this);
            ConfigAddress.RemoveDelegates(this);
            Map.RemoveDelegates(this);
            Latency.RemoveDelegates(this);
            Jitter.RemoveDelegates(this);
            LossPercent.RemoveDelegates(this);
            MaxLossSequence.RemoveDelegates(this);
            DebugWindowVisible.RemoveDelegates(this);
            Language.RemoveDelegates(this);
            HardLoadMap.RemoveDelegates(this);
        }

        private void OnConsoleOpened()
        {
            // Copies the current account, install token, matchmaking, endpoint and simulation
            // values into the CVars, so the console opens showing live values rather than
            // defaults.
            NewAccountId.Value = _accountIdService.Get();
            NewIntsallToken.Value = _installTokenService.Get();

            TeamSize.IntValue = _matchmakingConfig.TeamSize;
            Map.Value = _matchmakingConfig.MapName;
            LocalSimulation.BoolValue = _localSimulationConfig.Enabled;
            ServerAddress.Value = _metaConnectionConfig._endpoint;
            // The Config CVar mirrors the local simulation config's ServerAddress, while the
            // Server CVar mirrors the meta connection endpoint.
            ConfigAddress.Value = _localSimulationConfig.ServerAddress;

            Latency.IntValue = _localSimulationConfig.BadNetSimulation.Latency;
            Jitter.IntValue = _localSimulationConfig.BadNetSimulation.Jitter;
            LossPercent.IntValue = _localSimulationConfig.BadNetSimulation.LossPercent;
        }

        private void SetAccountId(CVar accountId)
        {
            // Every setter follows one shape: read the CVar, write the value into its service or
            // config, then pass the CVar back to Lunar through UpdateVariable.
            var id = (string)accountId.Value;
            // The account id is written through its service with the second argument true; the
            // install token setter does the same.
            _accountIdService.Set(id, true);

            _lunar.UpdateVariable(accountId);
        }

        private void SetInstallToken(CVar installToken)
        {
            var token = (string)installToken.Value;
            _installTokenService.Set(token, true);

            _lunar.UpdateVariable(installToken);
        }

        private void SetTeamSize(CVar teamSize)
        {
            int value = teamSize.IntValue;
            _matchmakingConfig.TeamSize = value;

            _lunar.UpdateVariable(teamSize);
        }

        private void SetLocalSimulation(CVar localSimulation)
        {
            bool value = localSimulation.BoolValue;
            _localSimulationConfig.Enabled = value;

            _lunar.UpdateVariable(localSimulation);
        }

        private void SetHardLoadMap(CVar hardLoadMap)
        {
            bool value = hardLoadMap.BoolValue;
            _localSimulationConfig.HardLoadMap = value;

            _lunar.UpdateVariable(hardLoadMap);
        }

        private void SetLocalBotsEnabled(CVar localBotsEnabled)
        {
            bool value = localBotsEnabled.BoolValue;
            _localSimulationConfig.BotsEnabled = value;

            _lunar.UpdateVariable(localBotsEnabled);
        }

        private void SetServerAddress(CVar serverAddress)
        {
            string value = serverAddress.Value;
            _metaConnectionConfig._endpoint = value;

            _lunar.UpdateVariable(serverAddress);
        }

        private void SetConfigAddress(CVar configAddress)
        {
            string value = configAddress.Value;
            _localSimulationConfig.ServerAddress = value;

            _lunar.UpdateVariable(configAddress);
        }

        private void SetMap(CVar map)
        {
            string value = map.Value;
            _matchmakingConfig.MapName = value;

            _lunar.UpdateVariable(map);
        }

        private void SetLatency(CVar latency)
        {
            // The config keeps the number; if the current scene's container has a
            // BadMatchNetworkSimulator bound, every one of its profiles is also given the same
            // value.
            _localSimulationConfig.BadNetSimulation.Latency = latency.IntValue;

            // Resolve returns null when no scene context or binding exists, and the profile loop
            // is then skipped.
            var badMatchNetworkSimulator = this.Resolve<BadMatchNetworkSimulator>();
            if (badMatchNetworkSimulator != null)
            {
                foreach (var profile in badMatchNetworkSimulator.Profiles.Values)
                {
                    profile.Latency = latency.IntValue;
                }
            }

            _lunar.UpdateVariable(latency);
        }

        private void SetJitter(CVar jitter)
        {
            // Same pattern as SetLatency, applied to jitter.
            _localSimulationConfig.BadNetSimulation.Jitter = jitter.IntValue;

            var badMatchNetworkSimulator = this.Resolve<BadMatchNetworkSimulator>();
            if (badMatchNetworkSimulator != null)
            {
                foreach (var profile in badMatchNetworkSimulator.Profiles.Values)
                {
                    profile.Jitter = jitter.IntValue;
                }
            }
            _lunar.UpdateVariable(jitter);
        }

        private void SetLossPercent(CVar lossPercent)
        {
            // Same pattern as SetLatency, applied to loss percent.
            _localSimulationConfig.BadNetSimulation.LossPercent = lossPercent.IntValue;

            var badMatchNetworkSimulator = this.Resolve<BadMatchNetworkSimulator>();
            if (badMatchNetworkSimulator != null)
            {
                foreach (var profile in badMatchNetworkSimulator.Profiles.Values)
                {
                    profile.LossPercent = lossPercent.IntValue;
                }
            }

            _lunar.UpdateVariable(lossPercent);
        }
        
        private void SetMaxLossSequence(CVar maxLossSequence)
        {
            // Same pattern as SetLatency, applied to the longest run of lost packets.
            _localSimulationConfig.BadNetSimulation.MaxLossSequence = maxLossSequence.IntValue;

            var badMatchNetworkSimulator = this.Resolve<BadMatchNetworkSimulator>();
            if (badMatchNetworkSimulator != null)
            {
                foreach (var profile in badMatchNetworkSimulator.Profiles.Values)
                {
                    profile.MaxLossSequence = maxLossSequence.IntValue;
                }
            }

            _lunar.UpdateVariable(maxLossSequence);
        }

        private void SwitchDebugWindowVisibility(CVar debugWindowVisible)
        {
            // Unlike the other setters, this one checks _lunar for null before calling
            // UpdateVariable.
            bool value = debugWindowVisible.BoolValue;
            if (value)
            {
                _debugWindow.Show();
            }
            else
            {
                _debugWindow.Hide();
            }

            _lunar?.UpdateVariable(debugWindowVisible);
        }

        private void SetLanguage(CVar language)
        {
            // Only records the chosen language in the console; the Change language action is what
            // applies it.
            _lunar.UpdateVariable(language);
        }

        private void UpdateConfig()
        {
            // Reloads the local simulation configs, then hides the console.
            _localSimulationConfig.UpdateConfigs();
            _lunar.HideConsole();
        }

        private void ClearProgress()
        {
            // Ends connection watching and resets the meta service before the stored account id
            // and install token are cleared; RestartApplication then makes those two calls again
            // before restarting.
            _connectionWatcher.EndWatch();
            _meta.ResetService();

            // The account id is cleared through its CVar rather than through the service directly;
            // the install token is set to null through its service, with the same true flag
            // SetInstallToken uses.
            NewAccountId.Value = string.Empty;
            _installTokenService.Set(null, true);

            RestartApplication();
        }

        private void RestartApplication()
        {
            // Hides the console first, then stops connection watching and the meta service, and
            // only then asks the application service to restart.
            _lunar.HideConsole();

            _connectionWatcher.EndWatch();
            _meta.ResetService();

            _applicationService.Restart();
        }

        private void FlushAnalyticsEvents()
        {
            _clientAnalytics.HardFlushEvents();
        }

        private void Crash()
        {
            // Both crash actions go through the crash reporting service; the non-fatal one passes
            // a fixed test message.
            _crashlyticsService.Crash();
        }

        private void ThrowNonFatal()
        {
            _crashlyticsService.ThrowNonFatal($"Test Non Fatal");
        }

        private void ChangeLanguage()
        {
            // Applies the language stored in the Language CVar only when it differs from the
            // localization service's current language, passing RestartApplication as the callback
            // argument of SetLanguage.
            var language = Language.Value;
            if (language != _localizationService.Language)
            {
                _localizationService.SetLanguage(language, RestartApplication, null);
            }
        }

        private void ToggleAimingDebugView()
        {
            // The aiming debug toggle is a static method on AimAssistConeView, so no view instance
            // is needed here.
            AimAssistConeView.ToggleAimingDebugView();
        }

        private void ClearHintProgress()
        {
            // Calls Copy on the injected instance with a freshly constructed StorageHintData
            // instead of replacing the injected reference.
            _storageHintData.Copy(new StorageHintData());
        }

        private void LoadMap()
        {
            // Removes any MatchInfo and LocalPlayerModel bindings from the injected container
            // before loading; the HasBinding checks keep Unbind from running when nothing is
            // bound.
            if (_diContainer.HasBinding<MatchInfo>())
                _diContainer.Unbind<MatchInfo>();
            if (_diContainer.HasBinding<LocalPlayerModel>())
                _diContainer.Unbind<LocalPlayerModel>();

            // Loads the map named by the Map CVar and hides the console in the completion
            // callback.
            _sceneLoader.Load(Map.Value, () => _lunar.HideConsole());
        }

        public void SetDebugWindowVisibility(bool value)
        {
            // Only sets the shared CVar; showing or hiding the window is done by
            // SwitchDebugWindowVisibility, the delegate registered on that CVar.
            DebugWindowVisible.BoolValue = value;
        }

        private T Resolve<T>()
        {
            // Looks up a SceneContext at call time with FindObjectOfType, which returns null when
            // none exists. Without a context, or without a binding for T, the method returns
            // default(T), which is null for the simulator type used here.
            var context = UnityEngine.Object.FindObjectOfType<SceneContext>();
            if (context != null)
            {
                var container = context.Container;
                if (container.HasBinding<T>())
                {
                    return context.Container.Resolve<T>();
                }
            }
            return default(T);
        }

        #endregion
    }
}
