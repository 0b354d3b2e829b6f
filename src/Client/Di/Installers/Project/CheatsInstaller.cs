using Aftermath.Client.Debug;
using Zenject;

namespace Aftermath.Client.Di.Installers.Project
{
    /// <summary>
    /// The console cheats. Only installed in debug builds, next to the project's debug window (see
    /// ProjectInstaller), so their console variables and actions work in the menu and in a match.
    /// Cheats is created at once and removed again when the project context is disposed.
    /// </summary>
    public sealed class CheatsInstaller : Installer<CheatsInstaller>
    {
        public override void InstallBindings()
        {
            // The connection settings asset the project context's installers are given.
            Container.Bind<Aftermath.ClientConfigs.MetaConnectionConfig>().FromScriptableObjectResource("Configs/MetaConnectionConfig").AsSingle();
            // The same assets the menu's matchmaking installer is given.
            Container.Bind<Aftermath.ClientConfigs.MatchmakingConfig>().FromScriptableObjectResource("MatchmakingConfig").AsSingle();
            Container.Bind<Aftermath.Client.GamePlay.LocalSimulation.LocalSimulationConfig>().FromScriptableObjectResource("LocalSimulationConfig").AsSingle();
            Container.BindInterfacesAndSelfTo<Cheats>().AsSingle().NonLazy();
            Container.BindSignalToCommand<SetDebugWindowVisibilitySignal, SetDebugWindowVisibilityCommand, SetDebugWindowVisibilityParameters>();
        }
    }
}
