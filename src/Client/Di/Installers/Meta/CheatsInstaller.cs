using Aftermath.Client.Debug;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    /// <summary>
    /// The menu's console cheats. Only installed in debug builds, next to the project's debug
    /// window (see MetaInstaller). Cheats is created at once so its console variables and actions
    /// are registered while the menu is up, and removed again when the scene is disposed.
    /// </summary>
    public sealed class CheatsInstaller : Installer<CheatsInstaller>
    {
        public override void InstallBindings()
        {
            // The connection settings asset the project context's installers are given.
            Container.Bind<Aftermath.ClientConfigs.MetaConnectionConfig>().FromScriptableObjectResource("Configs/MetaConnectionConfig").AsSingle();
            Container.BindInterfacesAndSelfTo<Cheats>().AsSingle().NonLazy();
            Container.BindSignalToCommand<SetDebugWindowVisibilitySignal, SetDebugWindowVisibilityCommand, SetDebugWindowVisibilityParameters>();
        }
    }
}
