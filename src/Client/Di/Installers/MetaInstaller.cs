/*
 * Scene-level entry points for the meta game and the prelauncher. MetaInstaller installs each meta
 * feature installer into its container and passes its two serialized configs to the installers
 * that take them. In Start, it resolves the startup action and dispatches it. PrelauncherInstaller
 * declares only its own startup signal, binds it to the splash command, and dispatches the
 * matching action in Start.
 */
using System.Runtime.CompilerServices;
using Aftermath.Client.Commands;
using Aftermath.Client.Di.Installers.Meta;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Signals;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers
{
    public sealed class MetaInstaller: MonoInstaller<MetaInstaller>
    {
        /// <summary>
        /// Both configs are assigned in the Unity inspector and are passed as they are to
        /// MetaSoundsInstaller and UnsupportedClientVersionInstaller.
        /// </summary>
        [SerializeField]
        private SoundsConfig _soundsConfig;
        [SerializeField]
        private PublishStoreConfig _storeConfig;

        /// <summary>
        /// Start runs after the container has been installed, so this resolve sees every binding
        /// made in InstallBindings.
        /// </summary>
        public override void Start()
        {
            IAction action = Container.Resolve<IApplicationStartupAction>();
            action.Dispatch();
        }

        public override void InstallBindings()
        {
            StartupInstaller.Install(Container);
            CharacterSelectionInstaller.Install(Container);
            PlayerNameChoosingInstaller.Install(Container);
            CharacterInstaller.Install(Container);
            ComingSoonInstaller.Install(Container);
            LootBoxesInstaller.Install(Container);
            MainWindowInstaller.Install(Container);
            InventoryInstaller.Install(Container);
            TutorialInstaller.Install(Container);
            ConnectionLostInstaller.Install(Container);
            MetaSoundsInstaller.Install(Container, _soundsConfig);
            UnsupportedClientVersionInstaller.Install(Container, _storeConfig);
            LeaguesInstaller.Install(Container);
            LevelUpInstaller.Install(Container);
            PostCombatInstaller.Install(Container);
            MetaGameSettingsInstaller.Install(Container);
            HintInstaller.Install(Container);
        }
    }

    public class PrelauncherInstaller: MonoInstaller<PrelauncherInstaller>
    {
        public override void Start()
        {
            base.Start();
            IAction action = Container.Resolve<IPrelauncherInstallerStartupAction>();
            action.Dispatch();
        }

        public override void InstallBindings()
        {
            Container.DeclareSignalWithInterfaces<PrelauncherInstallerStartupSignal>();
            Container.BindSignalToCommand<PrelauncherInstallerStartupSignal, ShowStartupSplashCommand>();
        }
    }
}
